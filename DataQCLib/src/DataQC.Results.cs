/*
 * Records quality-control results for one unit in SQL Server and writes a text label file for
 * printing. Every database method uses the same pattern: read the server and database names from a
 * UDL file, open a SqlConnection with separate credentials, run parameterised commands (writes go
 * through ExecuteQuerrySafe), then close. The methods share the instance's unit serial number
 * fields, board data from m_zalleTo, the shift maps and m_nTestID, which StepResult sets on its
 * first call and reuses on later calls. Assembly time lives in ASSEMBLY_DATA.ASSEMBLY_TIME, in
 * minutes, where a negative value means the assembly is suspended: StartAssembly clears the sign,
 * SuspendAssembly sets it and UpdateDurationAssembly adds time only while it is positive.
 */
using DataTACLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace DataQCLib
{
    public partial class DataQC : DataTAC
    {
        #region Public Methods

        /// <summary>
        /// Returns true only when the label database holds a row for the given serial number and
        /// that row's IdCode equals nKW_CID. On failure sResult gets a message; on success it is
        /// left unchanged. bKwinOrKWout only chooses the word used in the failure message.
        /// </summary>
        public bool CheckKW_SN(string sSerialNumber, bool bKwinOrKWout, int nKW_CID, ref string sResult)
        {
            try
            {
                // Parsed only to reject serial numbers that are not numeric or too long for an
                // integer. The query itself uses the trimmed text.
                int nSN = Convert.ToInt32(sSerialNumber);
            }
            catch(Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                // Convert.ToInt32 accepts leading and trailing spaces, so " 123 " passes this
                // check and the query then searches for "123".
                sResult = "Serial number is not a number";
                return false;
            } 
            
            // This OLE DB connection is never opened here; it serves only to read DataSource and
            // Database out of the UDL file named by m_sUdl_dbLabelSN for the SQL connection string
            // below.
            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbLabelSN));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_LabelSN_User, m_gDB_LabelSN_Pswd));
            
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // A failed open is reported to the operator and also returned in sResult, so the
                // caller can show why the check failed.
                ShowMessage(ex.Message, false);
                sResult = ex.Message;
                return false;
            }            

            string sRequest = "SELECT IdCode FROM TLabelSN01 WHERE SN = @SN";
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@SN", sSerialNumber.Trim());
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
            DataTable data = new DataTable();
            bool bRes = false;
            try
            {
                da.Fill(data);
                // Only the first matching row is compared. When no row comes back, the Count test
                // short-circuits, so there is no index into an empty table and the result is
                // false.
                bRes = data.Rows.Count>0 && nKW_CID == Convert.ToInt32(data.Rows[0]["IdCode"].ToString());
            }
            finally
            {
                // The finally block closes the connection even when Fill or the IdCode conversion
                // throws; the exception still reaches the caller.
                conn.Close();
            }
            
            if (!bRes)
                sResult = string.Format("Résultat: test échoué.\r\nCID {0} différent de celui correspondant au n° de série sur étiquette grise {0}!",
                    bKwinOrKWout ? "KWout" : "KWin");
            return bRes;
        }

        /// <summary>
        /// Reads the Comment column of the REC_DATA row for the unit in m_sREC_SN. Returns false,
        /// with sComment left empty, when the connection fails, the query throws a SqlException or
        /// no row exists.
        /// </summary>
        public bool GetCommentForUnit(ref string sComment)
        {
            sComment = "";

            // As in every method below that uses m_sUdl_dbEDNAQC, the OLE DB object only parses
            // the UDL file; the QC credentials come from m_gDB_QC_User and m_gDB_QC_Pswd.
            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);
                return false;
            }

            string sRequest = "SELECT Comment FROM REC_DATA WHERE SERIAL_NUMBER = @SerialNumber";
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@SerialNumber", m_sREC_SN);
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
            DataTable data = new DataTable();
            try
            {
                da.Fill(data);
            }
            catch (System.Data.SqlClient.SqlException)
            {
                conn.Close();
                return false;
            } 
            conn.Close();

            if (data.Rows.Count==0)
                return false;

            // When several rows share the serial number, only the first row's comment is returned.
            // A database NULL becomes an empty string through ToString.
            sComment = data.Rows[0]["Comment"].ToString();
            return true;
        }

        /// <summary>
        /// Overwrites the comment of the unit in m_sREC_SN. Returns true once the UPDATE executes,
        /// even when no row matched, because ExecuteQuerrySafe reports only whether the command
        /// ran.
        /// </summary>
        public bool UpdatedREC_Data_WithComment(string sComment)
        {
            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);
                return false;
            }            

            string sRequest = "UPDATE REC_DATA SET Comment = @Comment WHERE SERIAL_NUMBER = @SerialNumber";
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@Comment", sComment);
            AddTextParameter(cmd, "@SerialNumber", m_sREC_SN);
            bool bRes = ExecuteQuerrySafe(conn, cmd);

            conn.Close();

            return bRes;
        }

        /// <summary>
        /// Stores the board's software version, bootloader version, build number, CID and board
        /// serial in the REC_DATA row of the unit in m_sRecSN.
        /// </summary>
        public bool UpdatedREC_Data_WithCB_Info()
        {
            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);
                return false;
            }            

            // The version numbers and m_nCIDFromBoard are formatted straight into the SQL, and the
            // CID is quoted as text; only the two serial numbers are passed as parameters.
            string sRequest = string.Format("UPDATE REC_DATA SET SOFTWARE_VERSION = {0}, TAC4_CID = '{1}', EDNA_SERIAL_NUMBER = @EdnaSerialNumber, BOOTLOADER_VERSION = {2}, SOFTWARE_BUILD_VERSION = {3} WHERE SERIAL_NUMBER = @SerialNumber",
                                                                                m_zalleTo.GetCurrentNumVSNoBuild(), m_nCIDFromBoard, m_zalleTo.GetNumVerBoot(), m_zalleTo.VER_BUILD);
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@EdnaSerialNumber", m_zalleTo.GetSerialNumberFromRegistersCB());
            AddTextParameter(cmd, "@SerialNumber", m_sRecSN);
            bool bRes = ExecuteQuerrySafe(conn, cmd);

            conn.Close();

            return bRes;
        }

        /// <summary>
        /// Builds a three-line label for the HMI unit and hands it to PrintLabel: the product name,
        /// a CID line chosen by whether the selected hardware version starts with "1.4", and a line
        /// with the software and hardware versions.
        /// </summary>
        public void PrintLabelHMI()
        {
            List<string> arRowsToPrint = new List<string>();
            // The index is range-checked before use, so an unset index such as -1 falls through to
            // the else branch and its CID line.
            if (m_nTACtouchVHIndex >= 0 &&
                m_nTACtouchVHIndex < m_arTACtouchVH.Count &&
                m_arTACtouchVH[m_nTACtouchVHIndex].IndexOf("1.4") == 0)
            {
                arRowsToPrint.Add("TACtouch");
                arRowsToPrint.Add("CID 025096");
            }
            else
            {
                arRowsToPrint.Add("TACtouch");
                arRowsToPrint.Add("CID 025118");
            }
            string sVS = TACtouchVS;
            string sVB = TACtouchVB;
            // Leading zeros are stripped by testing the longest prefix first, so each version
            // loses at most one prefix. For example, "00.07" matches "00.0" and becomes "7",
            // "00.12" matches "00." and becomes "12", and "01.3" becomes "1.3".
            if (sVS.IndexOf("00.0") == 0)
                sVS = sVS.Substring(4);
            else if (sVS.IndexOf("00.") == 0)
                sVS = sVS.Substring(3);
            else if (sVS.IndexOf("00") == 0)
                sVS = sVS.Substring(2);
            else if (sVS.IndexOf("0") == 0)
                sVS = sVS.Substring(1);
            if (sVB.IndexOf("00.0") == 0)
                sVB = sVB.Substring(4);
            else if (sVB.IndexOf("00.") == 0)
                sVB = sVB.Substring(3);
            else if (sVB.IndexOf("00") == 0)
                sVB = sVB.Substring(2);
            else if (sVB.IndexOf("0") == 0)
                sVB = sVB.Substring(1);
            // The hardware part uses the same range check as above and falls back to "1.0" when
            // the index does not point into m_arTACtouchVH.
            arRowsToPrint.Add(string.Format("S:{0}-{1} H:{2}", sVS, sVB, (m_nTACtouchVHIndex >= 0 && m_nTACtouchVHIndex < m_arTACtouchVH.Count ? m_arTACtouchVH[m_nTACtouchVHIndex] : "1.0")));
            PrintLabel(arRowsToPrint);
        }
        /// <summary>
        /// Writes the label text to m_sFileLabelQC. With no rows supplied, it builds a default
        /// three-line label from the board's CID and versions; otherwise it joins the given rows
        /// with CR-LF.
        /// </summary>
        public void PrintLabel(List<string> arRowsToPrint = null)
        {
            // The old label is deleted first because File.Move below throws if the destination
            // already exists.
            if (File.Exists(m_sFileLabelQC))
                File.Delete(m_sFileLabelQC);
            string sLabelTxt = "";
            if (arRowsToPrint == null)
                sLabelTxt = String.Format("{0}\r\nCID {1:000000}\r\nS:{2}.{3}.{4}.{5} H:{6}",
                    GetControlBoardName(m_nCIDFromBoard), m_nCIDFromBoard,
                    m_zalleTo.VER_MAJ, m_zalleTo.VER_MIN, m_zalleTo.VER_REV, m_zalleTo.VER_BUILD, m_zalleTo.VH);
            else
            {
                for (short nIndex = 0; nIndex < arRowsToPrint.Count; nIndex++)
                {
                    if (nIndex > 0)
                        sLabelTxt += "\r\n";
                    sLabelTxt += arRowsToPrint[nIndex];
                }
            }
                
            // The text is written under a temporary name ending in "1" and then moved to the final
            // name, so a reader watching m_sFileLabelQC only sees the file once it is complete.
            File.WriteAllText(m_sFileLabelQC + "1", sLabelTxt);
            File.Move(m_sFileLabelQC + "1", m_sFileLabelQC);
        }

        public string GetFileLabelQC()
        {
            return m_sFileLabelQC;
        }

        /// <summary>
        /// Maps a board CID to its display name and returns an empty string for any code not
        /// listed.
        /// </summary>
        private string GetControlBoardName(int nControlBoardCode)
        {
            string sCBName = "";
            if (nControlBoardCode == 26000)
                sCBName = "CB4 TAC5 DG";
            else if (nControlBoardCode == 26001)
                sCBName = "CB4 TAC5 DT";
            else if (nControlBoardCode == 26002)
                sCBName = "CB2 TAC5 DM";
            else if (nControlBoardCode == 26005)
                sCBName = "CB2 TAC5 DR";
            else if (nControlBoardCode == 26006)
                sCBName = "CB4 TAC6";
            else if (nControlBoardCode == 26007)
                sCBName = "CB4 TAC7";           
            return sCBName;
        }

        /// <summary>
        /// Links a component serial number to the unit in m_sRecSN in COMPONENTS_SN, inserting only
        /// when the exact unit, component serial and component triple is not yet stored. Calls with
        /// an empty component or serial number do nothing. sType is stored only with a new row and
        /// is not part of the duplicate check.
        /// </summary>
        public void SaveComponentSN(string sComponentSN, string sComponent, string sType = "")
        {
            if (sComponent == "" || sComponentSN == "")
                return;
            System.Data.SqlClient.SqlCommand cmd = null;

            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);                
                return;
            }

            string sRequest = "SELECT SN_AHU FROM COMPONENTS_SN WHERE SN_AHU = @SnAhu AND SN_COMPONENT = @SnComponent AND COMPONENT = @Component";
            cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@SnAhu", m_sRecSN);
            AddTextParameter(cmd, "@SnComponent", sComponentSN);
            AddTextParameter(cmd, "@Component", sComponent);
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
            DataTable data = new DataTable();
            da.Fill(data);
            // Only an absent triple leads to an insert, so repeated calls with the same values
            // leave a single row.
            if (data.Rows.Count == 0)
            {
                sRequest = "INSERT INTO COMPONENTS_SN (SN_AHU, SN_COMPONENT, COMPONENT, TYPE) VALUES (@SnAhu, @SnComponent, @Component, @Type)";
                cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
                AddTextParameter(cmd, "@SnAhu", m_sRecSN);
                AddTextParameter(cmd, "@SnComponent", sComponentSN);
                AddTextParameter(cmd, "@Component", sComponent);
                AddTextParameter(cmd, "@Type", sType);
                ExecuteQuerrySafe(conn, cmd);
            }
            conn.Close();
        }
        
        /// <summary>
        /// Records a start or resume of assembly for the unit in m_sREC_SN. With no ASSEMBLY_DATA
        /// row it inserts one holding only the start time; otherwise it replaces the start time and
        /// turns the stored minutes positive, which ends a suspension.
        /// </summary>
        public void StartAssembly(DateTime timeStartOrResume)
        {
            System.Data.SqlClient.SqlCommand cmd = null;

            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);                
                return;
            }

            // The time is formatted as "yyyy-MM-dd HH:mm:ss:fff" with a colon before the
            // milliseconds and embedded as a string literal in the SQL below.
            string sDateStart_db = string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}:{6:000}",
                                                timeStartOrResume.Year, timeStartOrResume.Month, timeStartOrResume.Day,
                                                timeStartOrResume.Hour, timeStartOrResume.Minute, timeStartOrResume.Second, timeStartOrResume.Millisecond);
            string sRequest = "SELECT START_DATE_TIME, ASSEMBLY_TIME FROM ASSEMBLY_DATA WHERE SERIAL_NUMBER=@SerialNumber";
            cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@SerialNumber", m_sREC_SN);
            ExecuteQuerrySafe(conn, cmd);
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
            DataTable data = new DataTable();
            da.Fill(data);
            if (data.Rows.Count == 0)
                sRequest = string.Format("INSERT INTO ASSEMBLY_DATA (SERIAL_NUMBER, START_DATE_TIME) VALUES (@SerialNumber, '{0}')", sDateStart_db);
            else
                sRequest = string.Format("UPDATE ASSEMBLY_DATA SET START_DATE_TIME = '{0}', ASSEMBLY_TIME={1} WHERE SERIAL_NUMBER = @SerialNumber",
                    sDateStart_db, data.Rows[data.Rows.Count-1]["ASSEMBLY_TIME"].ToString() != "" ?
                    Math.Abs(Convert.ToInt32(data.Rows[data.Rows.Count-1]["ASSEMBLY_TIME"].ToString())) : 0);
            cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@SerialNumber", m_sREC_SN);
            ExecuteQuerrySafe(conn, cmd);

            conn.Close();
        }

        /// <summary>
        /// Returns the stored assembly start time of the unit in m_sREC_SN. When the connection
        /// fails, no row exists or the text does not split as expected, it returns a time two years
        /// ahead; UpdateDurationAssembly returns 0 at once for such a future start.
        /// </summary>
        public DateTime GetStartTimeAssembly()
        {
            DateTime timeStart = DateTime.Now.AddYears(2);
            System.Data.SqlClient.SqlCommand cmd = null;

            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);                
                return timeStart;
            }

            string sRequest = "SELECT START_DATE_TIME FROM ASSEMBLY_DATA WHERE SERIAL_NUMBER=@SerialNumber";
            cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@SerialNumber", m_sREC_SN);
            ExecuteQuerrySafe(conn, cmd);
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
            DataTable data = new DataTable();
            da.Fill(data);

            if (data.Rows.Count > 0)
            {
                string sDateDb = data.Rows[0]["START_DATE_TIME"].ToString();
                // The stored value is read back as text and split by hand. It must look like
                // day/month/year, then a space, then hours:minutes:seconds with any further colon
                // parts ignored. A text with more than one space fails the length check and keeps
                // the fallback.
                string[] arDateTimeDb = sDateDb.Split(' ');
                if (arDateTimeDb.Length == 2)
                {
                    string[] arDateDb = arDateTimeDb[0].Split('/');
                    string[] arTimeDb = arDateTimeDb[1].Split(':');
                    if (arDateDb.Length == 3 && arTimeDb.Length >= 3)
                        timeStart = new DateTime(Convert.ToInt32(arDateDb[2]), Convert.ToInt32(arDateDb[1]), Convert.ToInt32(arDateDb[0]),
                                             Convert.ToInt32(arTimeDb[0]), Convert.ToInt32(arTimeDb[1]), Convert.ToInt32(arTimeDb[2]));
                }
            }

            conn.Close();

            return timeStart;
        }

        /// <summary>
        /// Marks the assembly of sRecSN as suspended by adding the minutes worked between timeStart
        /// and timeSuspend to the stored total and saving the sum as a negative number. Returns
        /// false when the connection fails or no ASSEMBLY_DATA row exists.
        /// </summary>
        public bool SuspendAssembly(DateTime timeStart, DateTime timeSuspend, string sRecSN)
        {
            System.Data.SqlClient.SqlCommand cmd = null;

            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);
                return false;
            }
            
            string sRequest = "SELECT START_DATE_TIME, ASSEMBLY_TIME FROM ASSEMBLY_DATA WHERE SERIAL_NUMBER=@SerialNumber";
            cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@SerialNumber", sRecSN);
            ExecuteQuerrySafe(conn, cmd);
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
            DataTable data = new DataTable();
            da.Fill(data);
            if (!(data.Rows.Count > 0))
            { 
                conn.Close();
                return false;
            }

            // The absolute value makes a second suspend add to the earlier total instead of
            // subtracting from it: a stored -30 plus 20 new minutes is saved as -50.
            int nPrevTime = data.Rows[data.Rows.Count - 1]["ASSEMBLY_TIME"].ToString() != "" ?
                Math.Abs(Convert.ToInt32(data.Rows[data.Rows.Count - 1]["ASSEMBLY_TIME"].ToString())) : 0;
            int nSpentTime = ComputeLabouredTimeInShifts(timeStart, timeSuspend);
            // Math.Max(1, ...) keeps the stored value negative even when no time was worked, so 0
            // + 0 is saved as -1 and UpdateDurationAssembly still sees a suspended unit.
            sRequest = string.Format("UPDATE ASSEMBLY_DATA SET ASSEMBLY_TIME = {0} WHERE SERIAL_NUMBER = @SerialNumber",
                                        -Math.Max(1, nSpentTime + nPrevTime));
            
            cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@SerialNumber", sRecSN);
            ExecuteQuerrySafe(conn, cmd);
            conn.Close();

            return true;
        }

        /// <summary>
        /// Adds the minutes worked between timeStart and timeEnd to the stored assembly time of
        /// m_sRecSN. Returns 1 after writing, -1 when the assembly is suspended, and 0 when the
        /// start lies in the future, the connection fails or no row exists.
        /// </summary>
        public short UpdateDurationAssembly(DateTime timeStart, DateTime timeEnd)
        {
            if (timeStart > DateTime.Now)
                return 0;
            System.Data.SqlClient.SqlCommand cmd = null;

            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);                
                return 0;
            }

            string sRequest = "SELECT ASSEMBLY_TIME FROM ASSEMBLY_DATA WHERE SERIAL_NUMBER=@SerialNumber";
            cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@SerialNumber", m_sRecSN);
            ExecuteQuerrySafe(conn, cmd);
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
            DataTable data = new DataTable();
            da.Fill(data);
            if (!(data.Rows.Count > 0))
            { 
                conn.Close();
                return 0;
            }
            // Unlike SuspendAssembly, the sign is kept here, because a negative value is the
            // suspend flag checked next.
            int nPrevTime = data.Rows[data.Rows.Count - 1]["ASSEMBLY_TIME"].ToString() != "" ?
                Convert.ToInt32(data.Rows[data.Rows.Count - 1]["ASSEMBLY_TIME"].ToString()) : 0;
            if (nPrevTime < 0) // suspended
            {
                conn.Close();
                return -1;
            }
            int nSpentTime = ComputeLabouredTimeInShifts(timeStart, timeEnd);
            // For example, 40 stored minutes plus 25 computed minutes are saved as 65. The floor
            // of 1 keeps a finished but zero-length assembly positive.
            sRequest = string.Format("UPDATE ASSEMBLY_DATA SET ASSEMBLY_TIME = {0} WHERE SERIAL_NUMBER = @SerialNumber",
                                        Math.Max(1, nSpentTime + nPrevTime));
            cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@SerialNumber", m_sRecSN);
            ExecuteQuerrySafe(conn, cmd);

            conn.Close();
            return 1;
        }

        /// <summary>
        /// Returns the whole minutes from timeStart to timeEnd, counted day by day against each
        /// day's shift hours. Each day uses the shift mapped to its weekday name or else to its
        /// "d/M/yyyy" date, and shift 1 when neither map has it; a day whose shift has no hours in
        /// m_mapShiftToHours adds nothing. Time before the day's first interval, if nothing has
        /// been counted yet, and time after the last interval end seen are added as well.
        /// </summary>
        private int ComputeLabouredTimeInShifts(DateTime timeStart, DateTime timeEnd)
        {
            DateTime previousEnd = timeEnd;
            int nTimeLabouredMinutes = 0;
            // The first pass starts at timeStart itself; each later pass starts at midnight of the
            // next day, and the loop stops once that midnight passes timeEnd.
            for (DateTime timeStartComputed = timeStart; timeStartComputed <= timeEnd; timeStartComputed = timeStartComputed.Date.AddDays(1))
            {
                if (timeStartComputed != timeStart)
                    timeStartComputed = new DateTime(timeStartComputed.Year, timeStartComputed.Month, timeStartComputed.Day, 0, 0, 0);
                // Each day ends at 23:59:59, or at timeEnd on the last day.
                DateTime timeEndComputed = new DateTime(timeStartComputed.Year, timeStartComputed.Month, timeStartComputed.Day, 23, 59, 59);
                if (timeEndComputed > timeEnd)
                    timeEndComputed = timeEnd;
                short nShift = 1;
                string sWeekDay = "Monday";
                if (timeStartComputed.DayOfWeek == DayOfWeek.Tuesday)
                    sWeekDay = "Tuesday";
                else if (timeStartComputed.DayOfWeek == DayOfWeek.Wednesday)
                    sWeekDay = "Wednesday";
                else if (timeStartComputed.DayOfWeek == DayOfWeek.Thursday)
                    sWeekDay = "Thursday";
                else if (timeStartComputed.DayOfWeek == DayOfWeek.Friday)
                    sWeekDay = "Friday";
                else if (timeStartComputed.DayOfWeek == DayOfWeek.Saturday)
                    sWeekDay = "Saturday";
                else if (timeStartComputed.DayOfWeek == DayOfWeek.Sunday)
                    sWeekDay = "Sunday";
                string sCalendarDay = string.Format("{0}/{1}/{2}", timeStartComputed.Day, timeStartComputed.Month, timeStartComputed.Year);
                // A weekday entry takes precedence over a calendar-date entry; the date key has no
                // zero padding, matching the format built above.
                if (m_mapWeekDayToShift.ContainsKey(sWeekDay))
                    nShift = m_mapWeekDayToShift[sWeekDay];
                else if (m_mapCalendarDayToShift.ContainsKey(sCalendarDay))
                    nShift = m_mapCalendarDayToShift[sCalendarDay];
                if (!m_mapShiftToHours.ContainsKey(nShift))
                    continue;
                List<KeyValuePair<DateTime, DateTime>> arDurations = m_mapShiftToHours[nShift];
                foreach (KeyValuePair<DateTime, DateTime> dtLabouredHours in arDurations)
                {
                    // The interval starts at the shift's hour and minute with 0 seconds and ends
                    // at the end minute with 59 seconds, so 08:00 to 12:00 covers 08:00:00 to
                    // 12:00:59.
                    DateTime timeStartDuration = new DateTime(timeStartComputed.Year, timeStartComputed.Month, timeStartComputed.Day,
                        dtLabouredHours.Key.Hour, dtLabouredHours.Key.Minute, 0);
                    DateTime timeEndDuration = new DateTime(timeStartComputed.Year, timeStartComputed.Month, timeStartComputed.Day,
                        dtLabouredHours.Value.Hour, dtLabouredHours.Value.Minute, 59);

                    // Only while the total is still zero, the gap between the day's start and this
                    // interval's start is counted. For example, starting at 07:30 against an 08:00
                    // interval adds 30 minutes.
                    if (nTimeLabouredMinutes == 0 && timeStartComputed < timeStartDuration) // might be considered a pause or time loss
                        nTimeLabouredMinutes += (int)(timeStartDuration - timeStartComputed).TotalMinutes;
                    // The four branches cover the overlap of the day's span with the interval.
                    // With 08:00 to 12:00 and a span of 09:00 to 10:30, only the third branch
                    // applies and adds 90. With a span of 07:30 to 13:00, 30 minutes of gap plus
                    // 240 from the first branch give 270. A span entirely after an interval
                    // matches no branch and adds nothing.
                    if (timeStartComputed < timeStartDuration && timeEndComputed >= timeEndDuration)
                        nTimeLabouredMinutes += (int)(timeEndDuration - timeStartDuration).TotalMinutes;//13h to 18 => (18-13)
                    else if (timeStartComputed < timeStartDuration && timeEndComputed < timeEndDuration && timeEndComputed > timeStartDuration)
                        nTimeLabouredMinutes += (int)(timeEndComputed - timeStartDuration).TotalMinutes;//13h to 16 => (16-13)
                    else if (timeStartComputed >= timeStartDuration && timeEndComputed < timeEndDuration)
                        nTimeLabouredMinutes += (int)(timeEndComputed - timeStartComputed).TotalMinutes;//14h to 16 => (16-14)
                    else if (timeStartComputed >= timeStartDuration && timeStartComputed < timeEndDuration && timeEndComputed >= timeEndDuration)
                        nTimeLabouredMinutes += (int)(timeEndDuration - timeStartComputed).TotalMinutes; //14h to 20 => (18-14)
                    // After the loops previousEnd holds the end of the last interval processed,
                    // which the final step compares with timeEnd.
                    previousEnd = timeEndDuration;
                }
            }
            // Time past the last interval end counts fully, so work running late into the evening
            // is included. previousEnd starts as timeEnd, so nothing is added when no interval was
            // processed; in the 07:30 to 13:00 example the remaining 0.98 minutes truncates to 0.
            if (timeEnd > previousEnd)
                nTimeLabouredMinutes += (int)(timeEnd - previousEnd).TotalMinutes; //time loss
            return nTimeLabouredMinutes;
        }

        /// <summary>
        /// Saves the result of one test step and returns the test id, or -1 when the connection,
        /// the test-row insert or reading back the id fails. The first call, while m_nTestID is
        /// negative, creates the TEST_DATA row with status "Running" and stores its id; later calls
        /// reuse it. A stop or completion status also writes the final status and duration, and
        /// completion records the control board serial in COMPONENTS_SN.
        /// </summary>
        public int StepResult(string sStepID, string sMessage, short nStatus, int nTimePauseMillisec)
        {
            System.Data.SqlClient.SqlCommand cmd = null;

            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);                
                return -1;
            }

            string sRequest = "";
            // Every status except SC_STOPPED is stored as "Passed", including intermediate steps.
            string sStatus = nStatus != (short)StepCompletingStatus.SC_STOPPED ? "Passed" : "Failed";
            if (m_nTestID < 0)
            {
                string sDateStart = string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}:{6:000}",
                                                 m_timeStart.Year, m_timeStart.Month, m_timeStart.Day,
                                                 m_timeStart.Hour, m_timeStart.Minute, m_timeStart.Second, m_timeStart.Millisecond);
                short nTestPhase = 1;
                sRequest = string.Format("INSERT INTO TEST_DATA (SERIAL_NUMBER, EDNA_SERIAL_NUMBER, PHASE, STATUS, USER_NAME, START_DATE_TIME, VERSION_TEST, VERSION_MODEL, TEST_TIME) VALUES (@SerialNumber, @EdnaSerialNumber, {0}, '{1}', @UserName, '{2}', @Version, @Version, {3})",
                                        nTestPhase, "Running", 
                                        sDateStart, (int)((DateTime.Now - m_timeStart).TotalSeconds - nTimePauseMillisec/1000));
                cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
                AddTextParameter(cmd, "@SerialNumber", m_sRecSN);
                AddTextParameter(cmd, "@EdnaSerialNumber", m_zalleTo.GetSerialNumberFromRegistersCB());
                AddTextParameter(cmd, "@UserName", m_sOperator);
                AddTextParameter(cmd, "@Version", string.Format("{0} {1}", AssemblyTitle, AssemblyVersion));
                if (!ExecuteQuerrySafe(conn, cmd))
                {
                    conn.Close();
                    return -1;
                }

                // The new id is read back as the highest TEST_ID for the serial number. Any other
                // row count leaves m_nTestID negative, so the next call tries to create the test
                // row again.
                sRequest = "SELECT TOP 1 TEST_ID FROM TEST_DATA WHERE SERIAL_NUMBER=@SerialNumber ORDER BY TEST_ID DESC";
                cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
                AddTextParameter(cmd, "@SerialNumber", m_sRecSN);
                ExecuteQuerrySafe(conn, cmd);
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                DataTable data = new DataTable();
                da.Fill(data);
                if (data.Rows.Count == 1)
                    m_nTestID = (int)data.Rows[0][0];
                else
                {
                    conn.Close();
                    ShowMessage("TEST ID non obtenu!", false);
                    return -1;
                }
            }

            // The step row refers to m_nTestID, so this insert must come after the test row
            // exists. Its own failure does not change the return value.
            sRequest = string.Format("INSERT INTO STEP_RESULT (TEST_ID, TESTSTEP_ID, TESTSTEP_INFO, STATUS) VALUES ({0}, @StepID, @StepInfo, '{1}')",
                                    m_nTestID, sStatus);
            cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            AddTextParameter(cmd, "@StepID", sStepID);
            AddTextParameter(cmd, "@StepInfo", sMessage);
            ExecuteQuerrySafe(conn, cmd);
            
            if (nStatus == (short)StepCompletingStatus.SC_STOPPED || nStatus == (short)StepCompletingStatus.SC_COMPLETED)
            {                
                double dTotalDuration = (DateTime.Now - m_timeStart).TotalSeconds;
                sRequest = string.Format("UPDATE TEST_DATA SET STATUS = '{0}', TEST_TIME = {1}, EDNA_SERIAL_NUMBER = @EdnaSerialNumber WHERE TEST_ID = {2}", 
                                        sStatus, (int)(dTotalDuration - (int)(0.5 + nTimePauseMillisec / 1000.0)), m_nTestID);
                cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
                AddTextParameter(cmd, "@EdnaSerialNumber", m_zalleTo.GetSerialNumberFromRegistersCB());
                ExecuteQuerrySafe(conn, cmd);

                if (nStatus == (short)StepCompletingStatus.SC_COMPLETED)
                    SaveComponentSN(m_zalleTo.GetSerialNumberFromRegistersCB(), "Control Board", GetControlBoardName(m_nCIDFromBoard));
            }
            conn.Close();
            return m_nTestID;
        }

        /// <summary>
        /// Runs a non-query command up to three times and returns true at the first success. Each
        /// SqlException or InvalidOperationException is shown to the operator and retried without
        /// delay; other exceptions reach the caller.
        /// </summary>
        private bool ExecuteQuerrySafe(System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlCommand cmd)
        {
            bool bSentSuccessfully = false;
            short nTryOutCount = 3;
            while (!bSentSuccessfully && nTryOutCount > 0)
            {
                try
                {
                    cmd.ExecuteNonQuery();
                    bSentSuccessfully = true;
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    ShowMessage(ex.Message, false);        
                }
                catch (InvalidOperationException ex) // Caused by closed connection with lost databse link
                {
                    ShowMessage(ex.Message, false);        
                }
                nTryOutCount--;
            }
            return bSentSuccessfully;
        }

        /// <summary>
        /// Every parameter is sent as text: the value goes through string.Format, so a null becomes
        /// an empty string and a number becomes its current-culture text.
        /// </summary>
        private static void AddTextParameter(System.Data.SqlClient.SqlCommand cmd, string sName, object value)
        {
            cmd.Parameters.AddWithValue(sName, string.Format("{0}", value));
        }

        /// <summary>
        /// Looks up the cause and diagnostic for a failed step and returns both empty when nothing
        /// matches. For "STEP_ALARMS" the message is searched in the Alarms column of m_dataAlarms;
        /// for any other step it is searched in the Steps column of the StepFaults sheet of the
        /// parameter workbook, which is skipped when the file does not exist.
        /// </summary>
        public void GetCauseAndDiagnosticError(string sStepID, string sMessageError, ref string sCause, ref string sDiagnostic)
        {
            sCause = "";
            sDiagnostic = "";
            DataRow[] arRows = null;
            if (sStepID == "STEP_ALARMS")
                arRows = m_dataAlarms.Select(string.Format("Alarms='{0}'", sMessageError.Replace("'", "''")));
            else // CP_CheckFinalValues and Other From Excel File
            {
                string sPath = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_sFileParamName);
                if (!File.Exists(sPath))
                    return;
                // The workbook is opened through the Jet OLE DB provider with the Excel 8.0 format
                // and the sheet read whole into a DataSet.
                string sConnection = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; data source={0}; Extended Properties=Excel 8.0;", sPath);
                System.Data.OleDb.OleDbDataAdapter da = new System.Data.OleDb.OleDbDataAdapter("SELECT * FROM [StepFaults$]", sConnection);
                DataSet ds = new DataSet();
                da.Fill(ds, "StepFaults");
                DataTable dt = ds.Tables["StepFaults"];
                // A quote in the message is doubled so that it stays inside the filter's literal.
                try
                {
                    arRows = dt.Select(string.Format("Steps='{0}'", sMessageError.Replace("'", "''")));
                }
                catch (SyntaxErrorException)
                {
                }
            }
            if (arRows != null && arRows.Length > 0)
            {
                // When several rows match, only the first row's texts are returned.
                sCause = arRows[0]["Cause"].ToString();
                sDiagnostic = arRows[0]["Diagnostic"].ToString();
            }
        }

        /// <summary>
        /// Returns the error codes whose FAILED_STEP matches either given text, sorted by code.
        /// When both texts are empty or nothing matches, it returns every code in ERROR_CODES; when
        /// the connection fails, it returns an empty list.
        /// </summary>
        public List<string> GetErrorCodes(string sStepsFailed, string sStepsFailedMsg)
        {
            List<string> arErrorsRet = new List<string>();
            
            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);
                return arErrorsRet;
            }

            string sRequest = "SELECT ERROR_CODE from ERROR_CODES WHERE";
            if (sStepsFailed != "")
                sRequest += " FAILED_STEP LIKE '%' + @StepsFailed OR FAILED_STEP LIKE '%' + @StepsFailed + ';%'";
            if (sStepsFailed != "" && sStepsFailedMsg != "")
                sRequest += " OR";
            if (sStepsFailedMsg != "")
                sRequest += " FAILED_STEP LIKE '%' + @StepsFailedMsg OR FAILED_STEP LIKE '%' + @StepsFailedMsg + ';%'";
            // With both texts empty the partial query above would end in a bare WHERE, so it is
            // replaced by the unfiltered query.
            if (sStepsFailed == "" && sStepsFailedMsg == "")
                sRequest = "SELECT ERROR_CODE from ERROR_CODES";
            sRequest += " ORDER BY ERROR_CODE";
                    
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            // Both parameters are always added; one that the query text does not use is ignored by
            // the server.
            AddTextParameter(cmd, "@StepsFailed", sStepsFailed);
            AddTextParameter(cmd, "@StepsFailedMsg", sStepsFailedMsg);
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);
            DataTable data = new DataTable();
            da.Fill(data);
            // An empty result falls back to the full, unsorted list so that the operator always
            // has codes to choose from.
            if (data.Rows.Count == 0)
            {
                sRequest = "SELECT ERROR_CODE from ERROR_CODES";
                cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
                da = new System.Data.SqlClient.SqlDataAdapter(cmd);
                data = new DataTable();
                da.Fill(data);
            }            
            conn.Close();

            for (short nIndex = 0; nIndex<data.Rows.Count; nIndex++)
                arErrorsRet.Add(data.Rows[nIndex]["ERROR_CODE"].ToString());
            return arErrorsRet;
        }

        /// <summary>
        /// Adds a row to ERROR_CODES linking a new code to the step text in sStepSuccess. The
        /// stored code text also names the operator and the creation time.
        /// </summary>
        public void NewErrorcode(string sNewErrorCode, string sStepSuccess, string sOperator, DateTime timeCreation)
        {
            System.Data.OleDb.OleDbConnection dbEDNA = new System.Data.OleDb.OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(String.Format("Server={0};Database={1};User ID={2};Password={3};", dbEDNA.DataSource, dbEDNA.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                conn.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                ShowMessage(ex.Message, false);                
                return;
            }

            string sRequest = "INSERT INTO ERROR_CODES (ERROR_CODE, FAILED_STEP) VALUES (@ErrorCode, @FailedStep)";
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sRequest, conn);
            cmd.CommandText = sRequest;
            // The time parts are not zero-padded, so 9 hours 5 minutes is written as "9:5"; the
            // year is left out.
            AddTextParameter(cmd, "@ErrorCode", string.Format("{0} created by {1} at {2}:{3} on {4}/{5}",
                                                sNewErrorCode, sOperator, timeCreation.Hour, timeCreation.Minute, timeCreation.Day, timeCreation.Month));
            AddTextParameter(cmd, "@FailedStep", sStepSuccess);
            ExecuteQuerrySafe(conn, cmd);

            conn.Close();
        }

        #endregion
    }
}
