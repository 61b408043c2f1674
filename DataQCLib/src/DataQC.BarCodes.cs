/*
 * Validates a unit's scanned option barcode, loads its test parameters, records the unit for
 * quality control, and lists touch-panel hardware versions found in file names. ProcessBarCodes
 * opens the QC and label databases through UDL files and checks the scanned CID against the unit's
 * label record. It then calls GetParameters to fill fields from the Excel parameter workbook,
 * decodes the option characters into flags and writes them back to REC_DATA. All results live in
 * the shared m_ fields of the partial class, so Reset clears them before each unit, and
 * AdaptBarCodesV1 works on the m_sOptions that ProcessBarCodes stored. CheckPopupExecuted and
 * BuildListVersionsHwHMI each read their own source and don't depend on that order.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using DataTACLib;

using System.IO;
using System.Collections.Generic;

namespace DataQCLib
{
    public partial class DataQC : DataTAC
    {
        #region TOUCH
        /// <summary>
        /// Collects the distinct hardware versions found in the names of .pfc files in the folder
        /// of every m_dataVS row whose TAC_CID equals nControlBoardID. It returns the shared list
        /// m_arTACtouchVH itself, so the next call clears what a caller still holds. TAC_CID is
        /// compared as text against the decimal form of the ID. Returns null after showing the
        /// message if a folder can't be read.
        /// </summary>
        public List<string> BuildListVersionsHwHMI(UInt16 nControlBoardID)
        {
            // The touch version fields are cleared first, so a failed or empty scan leaves no
            // values from an earlier board; the index -1 marks that no version is chosen yet.
            m_sTACtouchVS = "";
            m_sTACtouchVB = "";
            m_arTACtouchVH = new List<string>();
            m_nTACtouchVHIndex = -1;
            // Several rows may match the same ID, and their versions are merged into one list.
            foreach(DataRow row in m_dataVS.Rows)
            {
                if(row[m_dataVS.Columns["TAC_CID"].Ordinal].ToString() == String.Format("{0}",nControlBoardID))
                {
                    string sDirectory = row[m_dataVS.Columns["Folder VS TACtouch"].Ordinal].ToString();
                    string pattern = "*.pfc";
                    var dirInfo = new DirectoryInfo(sDirectory);
                    FileInfo[] files = null;
                    // Only IOException is caught, which includes a missing folder; the partly
                    // filled list is abandoned and null is returned.
                    try
                    {
                        files = dirInfo.GetFiles(pattern);
                    }
                    catch (IOException exept)
                    {
                        ShowMessage(exept.Message);
                        return null;
                    }
                    // loop through the array of fileinfo objects  
                    foreach(var file in files)
                    {
                        string sFileName = file.Name; 
                        string sVersionH = "";
                        // The extension is cut at the last dot, so "a_H2.1.pfc" gives "a_H2.1" and
                        // the dot inside the version survives.
                        if (!(file.Name.IndexOf('.') < 0))
                            sFileName = file.Name.Substring(0, file.Name.LastIndexOf('.')).Trim();
                        // Example: "Touch_H2.1_R3" splits into "Touch", "H2.1" and "R3", of which
                        // only "H2.1" passes the test below.
                        string[] arSplited = sFileName.Split('_');
                        foreach (string part in arSplited)
                        {
                            // Only a part that begins with capital H and contains a dot is taken
                            // as a hardware version, because both halves are read: "H2.1" gives
                            // "2.1", and "H2.1.5" also gives "2.1". "H2" or "HMI" is skipped.
                            if (part.IndexOf("H") == 0 && part.IndexOf('.') > 0)
                            {
                                string[] arTmp = part.Substring(1).Split('.');
                                sVersionH = arTmp[0] + "." + arTmp[1];
                                bool bExist = false;
                                // The linear search keeps the list free of duplicates and in order
                                // of first discovery; the loop stops as soon as a match is found.
                                for (short i = 0; !bExist && i < m_arTACtouchVH.Count; i++)
                                bExist = m_arTACtouchVH[i] == sVersionH;
                                if (!bExist)
                                    m_arTACtouchVH.Add(sVersionH);
                            }
                        }
                    }
                }
            }
            // An empty list means either no row matched the ID or the matching folders held no
            // file name with a usable H part.
            return m_arTACtouchVH;
        }
        #endregion TOUCH

        /// <summary>
        /// Clears the per-unit state before a new unit is tested. The fields set before the early
        /// return are cleared on every call. With bVersionInfoOnly true, the barcode options,
        /// database IDs, workbook parameters and start time keep their values.
        /// </summary>
        public override void Reset(bool bVersionInfoOnly)
        {
            base.Reset(bVersionInfoOnly);
            m_bUpdateOnly = false;
            m_nSpeedRxSetpoint = 0;
            m_nQFailures = 0;

            if (bVersionInfoOnly)
                return;
            m_mapRegisterToValueRestore.Clear();
            m_sRecOrder = m_sRecOption = m_sRecSN = "";
            // The test start time is restamped only on a full reset.
            m_timeStart = DateTime.Now;
            // -1 marks IDs not yet read from the databases; as text, -1 can never equal a
            // six-character scanned CID.
            m_nTestID = -1;
            m_nRecCID = -1;
            CLI_NUM_DB = -1;
            m_sCustomer = "";
            m_nRecCID_PS = -1;
            m_sREC_SN = "";
            m_sOptions = "";
            m_nTypeBW = 0;
            m_bKWin = false;
            m_bCCP = false;
            m_bBypassMod = false;
            m_bKWout = false;
            m_bKWoutOverUser = false;
            m_bKWoutCheckedByUserV1 = false;
            m_bKitCACheckedByUserV1 = false;
            m_bKitAfDPaCheckedByUserV1 = false;
            m_bNV = false;
            m_bCT = false;
            m_bCT_SpringReturn = false;
            m_bCT_NoSMO = false;
            m_bAF_BP = false;
            m_bAF_PA = false;
            m_bAF_NONE = false;
            m_bTQ = false;
            m_bFireBP = false;
            m_bDrainPump = false;
            m_nLanguage = 0;
            m_nLanguage2 = -1;
            m_bLiterPerSecond = false;
            m_b3x230V = false;
            m_bCO2 = false;
            m_bRH = false;
            m_bSurfaceAFTSensor = false;
            m_bInverse = false;
            m_bPressostat = false;
            m_bPotentiometer = false;
            m_bVEX = false;
            m_bFilterAlarmPa = false;
            m_bSpecialVersionBarcode = false;
            m_sDigitK1 = "";
            m_sVersionBarcode = "";
            m_nAirflow = 0;
            m_sUnitName = "";
            m_bRX = false;
            m_bBW = false;
            m_nTQ = 0;
            m_nStartTorque = 0;
            m_nAFdPaMin = 0;
            m_nAFdPaMax = 0;
            m_nKW = 0;
            m_nMinCO2 = 0;
            m_nMaxCO2 = 0;
            m_nVMinCO2 = 0;
            m_nVMaxCO2 = 0;
            m_nQMinCO2 = 0;
            m_nQMaxCO2 = 0;
            m_nMinRH = 0;
            m_nMaxRH = 0;
            m_nVMinRH = 0;
            m_nVMaxRH = 0;
            m_nQMinRH = 0;
            m_nQMaxRH = 0;
            m_nQnominal = 0;
            // -1 marks the Rx speed at 10 V as unknown, the same value GetParameters uses when the
            // workbook cell is empty.
            m_nRxRPM_10V = -1;
            // "0" is also the value ProcessBarCodes falls back to when the configured barcode
            // can't be read.
            m_sBarcodeForced = "0";
            m_nSensorTypeCA = 0;
            m_nOrgRXSpeedAt10V = -1;// SEPT-2023: Indicate original value for Rx speed at 10V, -1: undefined
            m_arWattmeterRelayActive.Clear();// SEPT 2023: Clear table wattmeter relay activated during SLT or optimization

        }

        /// <summary>
        /// Returns the Rx speed setpoint field, which Reset sets to 0 on every call.
        /// </summary>
        public short GetRxSpeedSetpoint()
        {
            return m_nSpeedRxSetpoint;
        }
        /// <summary>
        /// Validates a scanned unit and records it. It reads or creates the REC_DATA row for the
        /// serial, looks up CID, customer and unit name on the label record, checks the first six
        /// characters of sOptions against that CID, loads parameters, decodes the option characters
        /// and writes them back. Returns false with sResult set, or after showing a connection
        /// error. sTypeRec gets the unit name on success. When the option decoding is reached,
        /// sOptions must hold at least 18 characters, because position 17 is read unconditionally.
        /// </summary>
        public bool ProcessBarCodes(DateTime timeStart, string sOrder, string sOptions, string sREC_SN, string sOperator, ref string sTypeRec, ref bool bInverse, ref string sResult)
        {
            m_sREC_SN = sREC_SN.Trim();
            m_sOptions = sOptions.Trim();
            // Both CIDs are cleared so that a serial with no label record leaves m_nRecCID at -1
            // and fails the CID check.
            m_nRecCID = -1;
            m_nRecCID_PS = -1;
            m_sOperator = sOperator;
            sResult = "";
            bInverse = false;

            // Connect to the QC DB
            OleDbConnection cnOle = new OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            // User, Password = might vary
            SqlConnection cnSql = new SqlConnection(string.Format("Server={0};Database={1};User ID={2};Password={3};", cnOle.DataSource, cnOle.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            // The OleDbConnection built from the UDL file is never opened; only its DataSource and
            // Database are reused, with the QC credentials, to build the SqlConnection that runs
            // the queries.
            try
            {
                cnSql.Open();
            }
            catch (SqlException exept)
            {
                ShowMessage(exept.Message);
                return false;
            }
            String sSelectQuery = "SELECT ORDER_NUMBER FROM REC_DATA WHERE SERIAL_NUMBER = @sn";
            SqlCommand command = new SqlCommand(sSelectQuery, cnSql);
            command.Parameters.AddWithValue("@sn", m_sREC_SN);
            SqlDataAdapter da = new SqlDataAdapter(command);
            DataTable table = new DataTable();
            da.Fill(table);
            // A serial seen for the first time gets a fresh REC_DATA row with EDNA_SERIAL_NUMBER
            // 0, which the UPDATE at the end then fills; m_nQFailures keeps the 0 set by Reset.
            if (table.Rows.Count == 0)
            {
                m_bUpdateOnly = false;
                // Insert in table
                sSelectQuery = "INSERT INTO REC_DATA (SERIAL_NUMBER, EDNA_SERIAL_NUMBER) VALUES (@sn, 0)";
                command.CommandText = sSelectQuery;
                // Only CommandText changes on this command, so its @sn parameter stays attached
                // and every later statement on it can use @sn.
                ExecuteQuerrySafe(cnSql, command);
            }
            else
            {
                // Check if already done
                // If TEST_ID of the last passed test is known, count the failures after it
                sSelectQuery = "SELECT [TEST_ID] FROM [TEST_DATA] WHERE [STATUS] = 'Passed' AND SERIAL_NUMBER = @sn ORDER BY [TEST_ID]";
                command.CommandText = sSelectQuery;
                ExecuteQuerrySafe(cnSql, command);
                da = new SqlDataAdapter(command);
                table = new DataTable();
                da.Fill(table);
                // m_bUpdateOnly becomes true once the serial has at least one passed test.
                m_bUpdateOnly = table.Rows.Count > 0;
                int nLastPassID = 0;
                // Rows are ordered by TEST_ID ascending, so the last row holds the newest pass.
                // Example: passes 5 and 12 and failures 3, 14 and 20 give nLastPassID 12 and
                // m_nQFailures 2; with no pass, nLastPassID stays 0 and every failure with a
                // positive TEST_ID counts.
                if (table.Rows.Count > 0)
                    nLastPassID = Convert.ToInt32(table.Rows[table.Rows.Count - 1]["TEST_ID"].ToString());
                // Count  Failed TEST_ID after TEST_ID_PREV
                sSelectQuery = string.Format("SELECT [TEST_ID] FROM [TEST_DATA] WHERE [STATUS] = 'Failed' AND SERIAL_NUMBER = @sn AND TEST_ID > {0}", nLastPassID);
                command.CommandText = sSelectQuery;
                ExecuteQuerrySafe(cnSql, command);
                da = new SqlDataAdapter(command);
                table = new DataTable();
                da.Fill(table);
                m_nQFailures = (short)table.Rows.Count;
            }
            // Connect to the DB with LabelSN CID
            cnOle = new OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbLabelSN));
            // User, Password = might vary
            SqlConnection cnSql1 = new SqlConnection(string.Format("Server={0};Database={1};User ID={2};Password={3};", cnOle.DataSource, cnOle.Database, m_gDB_LabelSN_User, m_gDB_LabelSN_Pswd));
            // The label database connection is built the same way, from its own UDL file and
            // credentials; if it can't open, the QC connection is closed before returning.
            try
            {
                cnSql1.Open();
            }
            catch (SqlException exept)
            {
                ShowMessage(exept.Message);
                cnSql.Close();
                return false;
            }
            sSelectQuery = "SELECT IdCode, CustNr, CustName, RcCode, Label1 FROM TLabelSN01 WHERE SN = @sn";
            SqlCommand command1 = new SqlCommand(sSelectQuery, cnSql1);
            command1.Parameters.AddWithValue("@sn", m_sREC_SN);
            int nRcCode = 0;
            da = new SqlDataAdapter(command1);
            table = new DataTable();
            da.Fill(table);
            // With no label row, m_nRecCID stays -1, nRcCode stays 0, the unit name stays empty
            // and CLI_NUM_DB keeps its previous value, so the CID check below fails.
            if (table.Rows.Count > 0)
            {
                m_nRecCID = Convert.ToInt32(table.Rows[0]["IdCode"].ToString());
                CLI_NUM_DB = Convert.ToInt32(table.Rows[0]["CustNr"].ToString());
                nRcCode = Convert.ToInt32(table.Rows[0]["RcCode"].ToString());
                m_sUnitName = table.Rows[0]["Label1"].ToString();
            }
            cnSql1.Close();
            // The connection is already closed here; SqlDataAdapter.Fill opens a closed connection
            // for the query and closes it again afterwards.
            sSelectQuery = String.Format("SELECT CustName FROM TCustomer01 WHERE CustNr = {0}", CLI_NUM_DB);
            command1 = new SqlCommand(sSelectQuery, cnSql1);
            da = new SqlDataAdapter(command1);
            table = new DataTable();
            da.Fill(table);
            if (table.Rows.Count > 0)
                m_sCustomer = table.Rows[0]["CustName"].ToString();
            cnSql1.Close();
            // Units with either of these two RcCode values skip the option decoding below, so
            // their option flags keep their current values.
            m_bAirCleaner = (nRcCode == 870013) || (nRcCode == 870024);// Nov 2023: add 870024 for MUC-UV
            
            // Fill REC_DATA
            string sScannedCID = sOptions.Substring(0, 6);
            // The match is textual: the first six scanned characters must equal the decimal form
            // of IdCode. For example, IdCode 123456 matches options starting "123456", and -1
            // never matches.
            if (sScannedCID != String.Format("{0}", m_nRecCID))
            {
                sResult = "Résultat: test échoué.\r\nCID bon de commande différent de celui correspondant au n° de série sur étiquette grise!";
                cnSql.Close();
                return false;
            }
            // An empty order ends here after the CID check, without loading parameters, decoding
            // options or updating REC_DATA.
            if (sOrder == "")
            {
                cnSql.Close();
                return true;
            }
            // sTypeRec is cleared before GetParameters, so a parameter failure returns it empty.
            sTypeRec = "";
            if (!GetParameters(ref sResult))
            {
                cnSql.Close();
                return false;
            }
            sTypeRec = m_sUnitName;

            // 11/2017: Check bar-code
            string sBarCodeInput = sOptions;
            // A configured barcode longer than 19 characters gives the options to use for this
            // unit. Its CID must match the scanned one. If ShowMessage returns 1, decoding
            // switches to the configured options, and the stored barcode joins both strings with a
            // space.
            try
            {
                m_sBarcodeForced = m_dataParamRec.Rows[0]["Barcode"].ToString().Trim();
                if (m_sBarcodeForced.Length > 19)
                {
                    string sForcedCID = m_sBarcodeForced.Substring(0, 6);
                    if (sScannedCID != sForcedCID)
                    {
                        sResult = "Résultat: test échoué.\r\nCID bar code dans fichier de configuration différent de celui du groupe!";
                        cnSql.Close();
                        return false;
                    }
                    if (ShowMessage("Unité pour stock", true, "Continuer normallement sans option", "Continuer avec options pour ce cas-ci car présentes") == 1)
                    {
                        sBarCodeInput = m_sBarcodeForced + " " + sOptions; // Forced = 'space' needed between options= REC, speed source, diginalout...
                        sOptions = m_sOptions = m_sBarcodeForced;
                    }
                }
            }
            catch(InvalidCastException)
            {
                // A configured value that can't be converted resets the forced barcode to "0", and
                // the scanned options are used.
                m_sBarcodeForced = "0";
            }

            // Position 17 picks the language index. Characters not listed keep 0, and only 'E'
            // sets a second language; m_nLanguage2 of -1 means none.
            m_nLanguage = 0;
            m_nLanguage2 = -1;
            if (sOptions[17] == '2')
                m_nLanguage = 1;
            else if (sOptions[17] == '3')
                m_nLanguage = 3;
            else if (sOptions[17] == '4')
                m_nLanguage = 2;
            else if (sOptions[17] == '5')
                m_nLanguage = 4;
            else if (sOptions[17] == '6')
                m_nLanguage = 5;
            else if (sOptions[17] == '7')
                m_nLanguage = 6;
            else if (sOptions[17] == '8')
                m_nLanguage = 0;
            else if (sOptions[17] == '9')
                m_nLanguage = 7;
            else if (sOptions[17] == 'A')
                m_nLanguage = 9;
            else if (sOptions[17] == 'B')
                m_nLanguage = 0;
            else if (sOptions[17] == 'E')
            {
                m_nLanguage = 1;
                m_nLanguage2 = 3;
            }
            // Positions 6 to 22 are decoded only for units that are not air cleaners. Position 6
            // packs several flags into one character: '7' sets KWin, VEX and bypass, while 'D'
            // sets VEX, bypass, AF_BP and the surface sensor.
            if(!m_bAirCleaner)
            {
                m_sDigitK1 = String.Format("{0}", sOptions[6]);
                m_sDigitK1 = m_sDigitK1 == "" ? "0" : m_sDigitK1;
                m_bKWin = sOptions[6] == '1' || sOptions[6] == '3' || sOptions[6] == '5' || sOptions[6] == '7';
                m_bVEX = sOptions[6] == '2' || sOptions[6] == '3' || sOptions[6] == '6' || sOptions[6] == '7' || sOptions[6] == '9' || sOptions[6] == 'B' || sOptions[6] == 'D';
                m_bBypassMod = sOptions[6] == '4' || sOptions[6] == '5' || sOptions[6] == '6' || sOptions[6] == '7' || sOptions[6] == '8' || sOptions[6] == '9' || sOptions[6] == 'C' || sOptions[6] == 'D';
                // Position 7 also packs several flags: '4' sets KWout and TQ, 'A' sets KWout,
                // AF_PA and TQ, and '8' sets NV and AF_PA.
                m_bKWout = sOptions[7] == '1' || sOptions[7] == '4' || sOptions[7] == '7' || sOptions[7] == 'A';
                m_bNV = sOptions[7] == '2' || sOptions[7] == '5' || sOptions[7] == '8' || sOptions[7] == 'B';
                // Positions 8 to 15 form four two-character codes, and any pair "04", "07" or "08"
                // sets m_bCT. Example: "00040000" sets it through positions 10 and 11.
                m_bCT = ((sOptions[8] == '0' && sOptions[9] == '4')
                    || (sOptions[8] == '0' && sOptions[9] == '7')
                    || (sOptions[8] == '0' && sOptions[9] == '8')
                    || (sOptions[10] == '0' && sOptions[11] == '4')
                    || (sOptions[10] == '0' && sOptions[11] == '7')
                    || (sOptions[10] == '0' && sOptions[11] == '8')
                    || (sOptions[12] == '0' && sOptions[13] == '4')
                    || (sOptions[12] == '0' && sOptions[13] == '7')
                    || (sOptions[12] == '0' && sOptions[13] == '8')
                    || (sOptions[14] == '0' && sOptions[15] == '4')
                    || (sOptions[14] == '0' && sOptions[15] == '7')
                    || (sOptions[14] == '0' && sOptions[15] == '8'));
                // Pairs "09", "14", "17" or "18" mark spring return; one pair can mark plain CT
                // while another marks spring return.
                m_bCT_SpringReturn = ((sOptions[8] == '0' && sOptions[9] == '9')
                    || (sOptions[8] == '1' && sOptions[9] == '4')
                    || (sOptions[8] == '1' && sOptions[9] == '7')
                    || (sOptions[8] == '1' && sOptions[9] == '8')
                    || (sOptions[10] == '0' && sOptions[11] == '9')
                    || (sOptions[10] == '1' && sOptions[11] == '4')
                    || (sOptions[10] == '1' && sOptions[11] == '7')
                    || (sOptions[10] == '1' && sOptions[11] == '8')
                    || (sOptions[12] == '0' && sOptions[13] == '9')
                    || (sOptions[12] == '1' && sOptions[13] == '4')
                    || (sOptions[12] == '1' && sOptions[13] == '7')
                    || (sOptions[12] == '1' && sOptions[13] == '8')
                    || (sOptions[14] == '0' && sOptions[15] == '9')
                    || (sOptions[14] == '1' && sOptions[15] == '4')
                    || (sOptions[14] == '1' && sOptions[15] == '7')
                    || (sOptions[14] == '1' && sOptions[15] == '8'));
                // Pairs "24", "27" or "28" mark CT without SMO.
                m_bCT_NoSMO = ((sOptions[8] == '2' && sOptions[9] == '4')
                    || (sOptions[8] == '2' && sOptions[9] == '7')
                    || (sOptions[8] == '2' && sOptions[9] == '8')
                    || (sOptions[10] == '2' && sOptions[11] == '4')
                    || (sOptions[10] == '2' && sOptions[11] == '7')
                    || (sOptions[10] == '2' && sOptions[11] == '8')
                    || (sOptions[12] == '2' && sOptions[13] == '4')
                    || (sOptions[12] == '2' && sOptions[13] == '7')
                    || (sOptions[12] == '2' && sOptions[13] == '8')
                    || (sOptions[14] == '2' && sOptions[15] == '4')
                    || (sOptions[14] == '2' && sOptions[15] == '7')
                    || (sOptions[14] == '2' && sOptions[15] == '8'));
                bInverse = sOptions.Length > 18 && (sOptions[18] == '3' || sOptions[18] == '4' || sOptions[18] == '7' || sOptions[18] == '8' || sOptions[18] == '9');
                bInverse = false;// Enhance speed with external 0-10V
                m_bInverse = bInverse;
                m_bAF_BP = sOptions[6] == '8' || sOptions[6] == '9' || sOptions[6] == 'C' || sOptions[6] == 'D';
                m_bSurfaceAFTSensor = sOptions[6] == 'C' || sOptions[6] == 'D';
                m_bAF_NONE = sOptions[6] == 'A' || sOptions[6] == 'B';
                m_bAF_PA = sOptions[7] == '6' || sOptions[7] == '7' || sOptions[7] == '8' || sOptions[7] == '9' || sOptions[7] == 'A' || sOptions[7] == 'B';
                m_bTQ = sOptions[7] == '3' || sOptions[7] == '4' || sOptions[7] == '5' || sOptions[7] == '9' || sOptions[7] == 'A' || sOptions[7] == 'B';
                // Position 16 selects at most one of fire bypass ('2') and drain pump ('3').
                m_bFireBP = sOptions[16] == '2';
                m_bDrainPump = sOptions[16] == '3';
                // Positions 18 to 22 are optional: each test checks the length first, so a shorter
                // string leaves these flags false. At position 18, '8' sets both litres per second
                // and pressostat.
                m_bLiterPerSecond = sOptions.Length > 18 && (sOptions[18] == '2' || sOptions[18] == '4' || sOptions[18] == '6' || sOptions[18] == '8');
                m_bPressostat = sOptions.Length > 18 && (sOptions[18] == '5' || sOptions[18] == '6' || sOptions[18] == '7' || sOptions[18] == '8' || sOptions[18] == '9');
                // Position 19 packs four flags: '7' sets 3x230V, CO2 and RH, 'F' also adds the
                // potentiometer, and '8' sets only the potentiometer.
                m_b3x230V = sOptions.Length > 19 && (sOptions[19] == '1' || sOptions[19] == '5' || sOptions[19] == '6' || sOptions[19] == '7' || sOptions[19] == 'C' || sOptions[19] == 'D' || sOptions[19] == 'E' || sOptions[19] == 'F');
                m_bCO2 = sOptions.Length > 19 && (sOptions[19] == '2' || sOptions[19] == '4' || sOptions[19] == '5' || sOptions[19] == '7' || sOptions[19] == '9' || sOptions[19] == 'B' || sOptions[19] == 'D' || sOptions[19] == 'F');
                m_bRH = sOptions.Length > 19 && (sOptions[19] == '3' || sOptions[19] == '4' || sOptions[19] == '6' || sOptions[19] == '7' || sOptions[19] == 'A' || sOptions[19] == 'B' || sOptions[19] == 'E' || sOptions[19] == 'F');
                m_bPotentiometer = sOptions.Length > 19 && (sOptions[19] == '8' || sOptions[19] == '9' || sOptions[19] == 'A' || sOptions[19] == 'B' || sOptions[19] == 'C' || sOptions[19] == 'D' || sOptions[19] == 'E' || sOptions[19] == 'F');
                m_bCCP = sOptions.Length > 20 && sOptions[20] == '1';
                // Position 22 holds the barcode version, and a missing character gives "0".
                m_sVersionBarcode = sOptions.Length > 22 ? String.Format("{0}", sOptions[22]) : "";
                m_sVersionBarcode = m_sVersionBarcode == "" ? "0" : m_sVersionBarcode;
                // A version of "0" counts as special for every customer number except 1947.
                m_bSpecialVersionBarcode = m_sVersionBarcode == "0" && CLI_NUM_DB != 1947;
            }
            // The flags become "0" or "1" digits formatted straight into the UPDATE; CCP alone
            // also sets KWIN.
            String sKWIn = m_bKWin || m_bCCP ? "1" : "0";
            String sBypassMod = m_bBypassMod ? "1" : "0";
            String sKWout = m_bKWout ? "1" : "0";
            String sNV = m_bNV ? "1" : "0";
            // CT is written as 1, 2 for spring return or 3 for no SMO; spring return wins when
            // both of those flags are set.
            String sCT = m_bCT ? "1" : "0";
            if (m_bCT_SpringReturn)
                sCT = "2";
            else if (m_bCT_NoSMO)
                sCT = "3";
            String sInverse = m_bInverse ? "1" : "0";
            // CA_MODE is 1 whenever TQ mode is off.
            String sCA_MODE = !m_bTQ ? "1" : "0";

            // Update the unit already in REC_DATA
            sSelectQuery = string.Format("UPDATE REC_DATA SET ORDER_NUMBER = @order, BARCODE = @barcode, TYPE_CID = @typecid, KWIN = {0}, KWOUT = {1}, NV = {2}, CT = {3}, INVERSE = {4}, PROPORTIONAL_BYPASS = {5}, CA_MODE = {6} WHERE SERIAL_NUMBER = @sn", sKWIn, sKWout, sNV, sCT, sInverse, sBypassMod, sCA_MODE);
            command.CommandText = sSelectQuery;
            // @order, @barcode and @typecid are added to the command that still carries @sn, so
            // the WHERE clause matches the serial read at the start. sBarCodeInput holds either
            // the scanned options or the configured barcode joined to them.
            command.Parameters.AddWithValue("@order", sOrder ?? "");
            command.Parameters.AddWithValue("@barcode", sBarCodeInput ?? "");
            command.Parameters.AddWithValue("@typecid", sScannedCID);
            ExecuteQuerrySafe(cnSql, command);
            cnSql.Close();
            sResult = "Résultat: vérification et enregistrements réussits!";
            return true;
        }

        /// <summary>
        /// Reports whether the popup log holds a row for the order. With no popup UDL configured,
        /// the check is skipped and true is returned. A connection that can't open shows its
        /// message and returns false, the same result as a missing row.
        /// </summary>
        public bool CheckPopupExecuted(string sOrder)
        {
            if (m_sUdl_dbPopup == "")
                return true;
            // Connect to the popup DB
            OleDbConnection cnOle = new OleDbConnection(String.Format("File Name= {0}", m_sUdl_dbPopup));
            // User, Password = might vary
            SqlConnection cnSql1 = new SqlConnection(string.Format("Server={0};Database={1};User ID={2};Password={3};", cnOle.DataSource, cnOle.Database, m_gDB_Popup_User, m_gDB_Popup_Pswd));
            try
            {
                cnSql1.Open();
            }
            catch (SqlException exept)
            {
                ShowMessage(exept.Message);
                return false;
            }
            // SELECT * is used only to count rows; the order is passed as a parameter, with null
            // sent as an empty string.
            String sSelectQuery = "SELECT * FROM TPopUpLog01 WHERE MONOscan = @order";
            SqlCommand command = new SqlCommand(sSelectQuery, cnSql1);
            command.Parameters.AddWithValue("@order", sOrder ?? "");
            SqlDataAdapter da = new SqlDataAdapter(command);
            DataTable dataPopup = new DataTable();
            da.Fill(dataPopup);
            cnSql1.Close();
            return dataPopup.Rows.Count > 0;
        }

        /// <summary>
        /// Loads the unit's test parameters from the Excel workbook through the Jet OLE DB
        /// provider. CID_Param must hold exactly one row for m_nRecCID, and its REC_TYPE_CID must
        /// select exactly one row of TAC_CID_param; otherwise sResult names the problem and false
        /// is returned. It needs m_nRecCID and m_sUnitName already set, as ProcessBarCodes does. It
        /// leaves the matching CustomCheck rows in m_dataCustomCheck.
        /// </summary>
        public bool GetParameters(ref string sResult)
        {
            // Get parameter in file
            String sParamPath = String.Format("{0}\\{1}", m_sFileParamDirTarget, m_sFileParamName);
            string connString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; data source={0}; Extended Properties=Excel 8.0;", sParamPath);
            // Convert REC ID into PS ID:
            // - Local DB
            String sQueryString = String.Format("SELECT * FROM [CID_Param$] WHERE [Scanned CID(TYPE_CID)] = {0}", m_nRecCID);
            OleDbDataAdapter excelAdapter = new OleDbDataAdapter(sQueryString, connString);
            DataSet ParamDataSet = new DataSet();
            excelAdapter.Fill(ParamDataSet, "CID_Param");
            m_dataParamRec = ParamDataSet.Tables["CID_Param"];
            // m_dataParamRec is stored before the row count is checked, and ProcessBarCodes later
            // reads its Barcode column.
            if (m_dataParamRec.Rows.Count == 0)
            {
                sResult = "Aucune ligne pour ce REC ID";
                return false;
            }
            if (m_dataParamRec.Rows.Count > 1)
            {
                sResult = "Plusieurs lignes pour ce REC ID";
                return false;
            }
            DataRow row = m_dataParamRec.Rows[0];
            m_nRecCID_PS = Convert.ToInt32(row["REC_TYPE_CID"]);

            // Convert.ToInt32 throws InvalidCastException on an empty cell (DBNull), so each
            // optional cell is read in its own try. A blank cell leaves the field at its previous
            // value, which is the 0 set by a full Reset.
            try
            {
                m_nSensorTypeCA = Convert.ToInt32(row["Type CA Pressure Sensor"]);
            }
            catch (InvalidCastException)
            {
            }

            // TYPE_COM_QC is set to UNDEFINED before reading, so an empty cell doesn't carry over
            // a value from an earlier unit.
            m_nTypeComQC = TYPE_COM_QC.UNDEFINED;
            try
            {
                m_nTypeComQC = (TYPE_COM_QC)Convert.ToInt32(row["TYPE_COM_QC"]);
            }
            catch (InvalidCastException)
            {
            }
            // PS:
            // One row per Groupe of CID
            sQueryString = String.Format("SELECT * FROM [TAC_CID_param$] WHERE TYPE = {0}", m_nRecCID_PS);
            excelAdapter = new OleDbDataAdapter(sQueryString, connString);
            ParamDataSet = new DataSet();
            excelAdapter.Fill(ParamDataSet, "TAC_CID_Param");
            m_dataParam = ParamDataSet.Tables["TAC_CID_Param"];
            // Rows are filtered again with DataTable.Select on the Type column; zero or several
            // matches fail.
            DataRow[] arRows = m_dataParam.Select(String.Format("Type = {0}", m_nRecCID_PS));
            if (arRows.Length == 0)
            {
                sResult = "Aucune ligne pour ce REC ID (PS)";
                return false;
            }
            else if (arRows.Length > 1)
            {
                sResult = "Plusieurs lignes pour ce REC ID (PS)";
                return false;
            }
            else
            {
                row = arRows[0];
                // QC_WithoutFan chooses which column gives the airflow used in CA mode.
                if (QC_WithoutFan)
                {
                    try
                    {
                        m_nAirflow = Convert.ToInt32(row["Q_CA_NO_FAN"]);
                    }
                    catch (InvalidCastException)
                    {
                    }
                }
                else
                {
                    try
                    {
                        m_nAirflow = Convert.ToInt32(row["débit (CA Mode)"]);
                    }
                    catch (InvalidCastException)
                    {
                    }
                }
                try
                {
                    m_nTypeBW = Convert.ToInt32(row[m_dataParam.Columns["BW"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                // The unit name comes from the label record read in ProcessBarCodes, so a missing
                // label stops here even when both workbook rows exist.
                if (m_sUnitName == "")
                {
                    sResult = "REC TYPE non déterminé";
                    return false;
                }
                try
                {
                    m_nTQ = Convert.ToInt32(row[m_dataParam.Columns["% débit max (TQ Mode)"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nStartTorque = Convert.ToInt32(row[m_dataParam.Columns["% Start torque"].Ordinal]);
                    // A start torque that is 0, negative or empty falls back to 20.
                    if (!(m_nStartTorque > 0))
                        m_nStartTorque = 20;
                }
                catch (InvalidCastException)
                {
                    m_nStartTorque = 20;
                }
                try
                {
                    m_nAFdPaMin = Convert.ToInt32(row[m_dataParam.Columns["AF dPa MIN"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nAFdPaMax = Convert.ToInt32(row[m_dataParam.Columns["AF dPa MAX"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nKW = Convert.ToInt32(row[m_dataParam.Columns["KW 3P (0 si monophasé)"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nMinCO2 = Convert.ToInt32(row[m_dataParam.Columns["MIN_CO2"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nMaxCO2 = Convert.ToInt32(row[m_dataParam.Columns["MAX_CO2"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nVMinCO2 = Convert.ToInt32(row[m_dataParam.Columns["VMIN_CO2"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nVMaxCO2 = Convert.ToInt32(row[m_dataParam.Columns["VMAX_CO2"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nQMinCO2 = Convert.ToInt32(row[m_dataParam.Columns["QMIN_CO2"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nQMaxCO2 = Convert.ToInt32(row[m_dataParam.Columns["QMAX_CO2"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nMinRH = Convert.ToInt32(row[m_dataParam.Columns["MIN_RH"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nMaxRH = Convert.ToInt32(row[m_dataParam.Columns["MAX_RH"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nVMinRH = Convert.ToInt32(row[m_dataParam.Columns["VMIN_RH"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nVMaxRH = Convert.ToInt32(row[m_dataParam.Columns["VMAX_RH"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nQMinRH = Convert.ToInt32(row[m_dataParam.Columns["QMIN_RH"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nQMaxRH = Convert.ToInt32(row[m_dataParam.Columns["QMAX_RH"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    m_nQnominal = Convert.ToInt32(row["Qnominal"]);
                }
                catch (InvalidCastException)
                {
                }
                try
                {
                    // Unlike most fields, RX_RPM_AT_10V and LP get explicit defaults of -1 and 0
                    // when the cell is empty.
                    m_nRxRPM_10V = Convert.ToInt32(row[m_dataParam.Columns["RX_RPM_AT_10V"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                    m_nRxRPM_10V = -1;
                }
                try
                {
                    m_nLP = Convert.ToInt16(row[m_dataParam.Columns["LP"].Ordinal]);
                }
                catch (InvalidCastException)
                {
                    m_nLP = 0;
                }
            }
            // Custom Checks
            sQueryString = String.Format("SELECT * FROM [CustomCheck$] WHERE (CUSTOMER_ID = {0} OR CUSTOMER_ID = 0) AND (CID_START <= {1} OR CID_START = 0) AND (CID_END >= {1} OR CID_END = 0)", CLI_NUM_DB, m_nRecCID);
            excelAdapter = new OleDbDataAdapter(sQueryString, connString);
            ParamDataSet = new DataSet();
            excelAdapter.Fill(ParamDataSet, "CustomCheck");
            m_dataCustomCheck = ParamDataSet.Tables["CustomCheck"];

            // No row count is checked for CustomCheck; an empty table means no custom checks
            // apply.
            return true;
        }

        // Backward Compattible With Version 1:
        // Adapt IN/OUT ... To old Version1 reading in Option
        public void AdaptBarCodesV1()
        {
            // Output pressure: may be already activated by reading of Position 7 TypeBW
            m_bKWout |= m_bKWoutCheckedByUserV1;
            // The three CheckedByUserV1 flags are merged into the decoded flags with OR, so they
            // can add options but never clear ones already read from the barcode. TQ is added only
            // when output pressure was checked without the CA kit.
            m_bTQ |= m_bKWoutCheckedByUserV1 && !m_bKitCACheckedByUserV1;
            m_bAF_PA |= m_bKitAfDPaCheckedByUserV1;

            // When position 7 reads '0', or '2' with the AF dPa kit, the checked flags are
            // rewritten into that position. For example, output pressure plus CA kit without the
            // dPa kit gives '1'. Combinations not listed leave the string unchanged.
            string sDigit7 = "";
            if (m_sOptions[7] == '0' && m_bKWoutCheckedByUserV1 && m_bKitCACheckedByUserV1 && !m_bKitAfDPaCheckedByUserV1)
                sDigit7 = "1";
            else if (m_sOptions[7] == '0' && m_bKWoutCheckedByUserV1 && !m_bKitCACheckedByUserV1 && !m_bKitAfDPaCheckedByUserV1)
                sDigit7 = "4";
            else if (m_sOptions[7] == '0' && !m_bKWoutCheckedByUserV1 && m_bKitCACheckedByUserV1 && m_bKitAfDPaCheckedByUserV1)
                sDigit7 = "6";
            else if (m_sOptions[7] == '0' && m_bKWoutCheckedByUserV1 && m_bKitCACheckedByUserV1 && m_bKitAfDPaCheckedByUserV1)
                sDigit7 = "7";
            else if (m_sOptions[7] == '2' && m_bKitAfDPaCheckedByUserV1)
                sDigit7 = "8";
            if (sDigit7 != "")
            {
                // Insert followed by Remove replaces exactly the character at position 7, so "…0…"
                // becomes "…4…" with the length unchanged; m_sOptions must hold at least 8
                // characters.
                m_sOptions = m_sOptions.Insert(7, sDigit7);
                m_sOptions = m_sOptions.Remove(8, 1);
                // When the string reaches position 22, that character becomes "G", but only after
                // position 7 has been rewritten.
                if (m_sOptions.Length > 22)
                {
                    m_sOptions = m_sOptions.Insert(22, "G");
                    m_sOptions = m_sOptions.Remove(23, 1);
                }
            }
        }
    }
}
