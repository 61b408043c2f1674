/*
 * Supports the quality-control test steps for a unit. It builds instruction image paths from the
 * first row of m_dataParamRec and the folder m_sFileParamDirTarget, writes and reads board
 * registers through WriteValueCB and GetRegisterValueReceived, and formats option and alarm lists
 * for display. Most image getters read one named column of row 0 and return "" when that cell is
 * empty. Otherwise they join the folder and file name with a backslash. These getters catch only
 * InvalidCastException, so a missing column or an empty table still throws. GetNextGroupRegToRead
 * refreshes the marked restore entries from the board before the base class picks its next
 * register group.
 */
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.IO;
using System.Data.OleDb;
using System.Data.SqlClient;
using System;
using DataTACLib;

namespace DataQCLib
{
    public partial class DataQC : DataTAC
    {
        /// <summary>
        /// Returns the trimmed first column of the option row, which holds the option's name. It
        /// returns null when the index is past the last row, and "" when the row has no columns.
        /// </summary>
        public string GetOptionNameAC(short nOptionIndex)
        {
            if (nOptionIndex >= m_dataOptionsAC.Rows.Count) return null;
            DataRow dataRow = m_dataOptionsAC.Rows[nOptionIndex];
            return dataRow.ItemArray.Length > 0 ? dataRow.ItemArray[0].ToString().Trim() : "";
        }

        public List<string> GetOptionAC(short nOptionIndex)
        {
            // Same bound as GetOptionNameAC, so both methods return null for the same out-of-range
            // index.
            if (nOptionIndex >= m_dataOptionsAC.Rows.Count) return null;
            List<string> arList = new List<string>();
            DataRow dataRow = m_dataOptionsAC.Rows[nOptionIndex];
            // Starts at column 1 because column 0 holds the option name that GetOptionNameAC
            // returns.
            for (short i = 1; i < dataRow.ItemArray.Length; ++i)
            {
                if (dataRow.ItemArray[i] == null) break;
                string s = dataRow.ItemArray[i].ToString().Trim();
                // DBNull cells turn into "" through ToString and are skipped here. A blank column
                // between values drops out of the list without ending the loop.
                if (s != "") arList.Add(s);
            }
            return arList;
        }

        public void SaveOptionsAC(List<short> arSelections)
        {
            // The connection is built from the UDL file only to read its DataSource and Database.
            // It is never opened, and its values feed the SQL Server connection string below.
            OleDbConnection oleDbConnection = new OleDbConnection(string.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            SqlConnection sqlConnection = new SqlConnection(string.Format("Server={0};Database={1};User ID={2};Password={3};", oleDbConnection.DataSource,
                                                    oleDbConnection.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                // If the connection fails to open, the error is shown and the method returns
                // without writing anything.
                sqlConnection.Open();
            }
            catch (SqlException exc)
            {
                ShowMessage(exc.Message, false, "", "", false, false);
                return;
            }
            // The barcode is the CID padded to six digits, followed by each selection in hex with
            // no separator. For example, CID 1234 with selections [3, 10, 15] gives "0012343AF". A
            // selection of 16 or more takes two digits, so the string has no fixed width per
            // selection.
            string sValue = string.Format("{0:000000}", m_nRecCID);
            for (short i = 0; i < arSelections.Count; i++) sValue += string.Format("{0:X}", arSelections[i]);
            string sQueryCial = "UPDATE REC_DATA SET BARCODE = @barcode WHERE SERIAL_NUMBER = @serial";
            SqlCommand cmdQueryCial = new SqlCommand(sQueryCial, sqlConnection);
            cmdQueryCial.CommandText = sQueryCial;
            cmdQueryCial.Parameters.AddWithValue("@barcode", sValue);
            // A null serial number is sent as "", so the parameter always carries a value.
            cmdQueryCial.Parameters.AddWithValue("@serial", m_sREC_SN ?? "");
            ExecuteQuerrySafe(sqlConnection, cmdQueryCial);
            sqlConnection.Close();
        }

        /// <summary>
        /// Maps a position percentage to a 0–10 V output. Only the top is clamped.
        /// </summary>
        public double GetPotentiometerVoltage(short nPosPercent)
        {
            // For 45, 10*45/100.0 gives 4.5. For 150 the result is 15, capped to 10.0. For -20 the
            // result is -2.0, since nothing clamps the low end.
            return Math.Min(10.0, 10 * nPosPercent / 100.0);
        }

        public string GetKitCA_Image()
        {
            string sFileParam = "";
            // m_bInverse picks the column for the inverted layout. The same choice appears in
            // GetStickerFlow_Image, GetT_Image, GetT4_Image and GetFanImage.
            string sName = !m_bInverse ? "Pressure sensor(Phase1)" : "Inversed pressure sensor(Phase 1)";
            try
            {
                // A non-string cell such as DBNull makes this cast throw InvalidCastException. The
                // catch below then returns "".
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
                short nPos = (short)sFileParam.LastIndexOf('.');
                // For sensor types 2 to 4 the type number is inserted before the extension. With
                // type 3, "dir\kit.png" becomes "dir\kit_3.png". The check nPos > 0 requires a dot
                // somewhere in the built path.
                if (m_nSensorTypeCA >= 2 && m_nSensorTypeCA <= 4 && nPos > 0)
                {
                    string sExt = sFileParam.Substring(nPos + 1);
                    sFileParam = sFileParam.Substring(0, nPos) + string.Format("_{0}.", m_nSensorTypeCA) + sExt;
                }
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetKitCA_Check_Tube_Image(short nFan)
        {
            string sFileParam = "";
            // Only 1 selects the _S column. Every other value, 2 included, selects the _E column.
            string sName = nFan == 1 ? "KIT_CA_TEST_TUBE_PLUS_S" : "KIT_CA_TEST_TUBE_PLUS_E";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetVEX_Image()
        {
            string sFileParam = "";
            string sName = "VEX";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetLoadVersionHMI_Image() // File is common to RX/PX
        {
            return string.Format("{0}\\{1}", m_sFileParamDirTarget, "LoadVersionHMI.png");
        }
        public string GetSaveDataHMI_Image()
        {
            // RX picks between the two file names. The result is not checked for existence.
            return RX ? string.Format("{0}\\{1}", m_sFileParamDirTarget, "SaveDataHMI_RX.png"):
                    string.Format("{0}\\{1}", m_sFileParamDirTarget, "SaveDataHMI_PX.png");
        }

        /// <summary>
        /// Returns "" on success and an error message otherwise, so callers test for an empty
        /// string.
        /// </summary>
        public string LoadVersionHMI()
        {
            if (!Directory.Exists(m_sDirDestVersionHMI)) return "Destination directory not found:" + m_sDirDestVersionHMI;
            // Only the first row whose TAC_CID text equals the board CID is used, because the
            // method returns from inside the loop.
            foreach (DataRow dr in m_dataVS.Rows)
            {
                if (dr[m_dataVS.Columns["TAC_CID"].Ordinal].ToString() == string.Format("{0}", m_nCIDFromBoard))
                {
                    string sExtension = "*.pfc";
                    DirectoryInfo Di = new DirectoryInfo(m_sDirDestVersionHMI);
                    FileInfo[] files = Di.GetFiles(sExtension);
                    // Existing .pfc files are deleted only once the source folder is found, so a
                    // missing source leaves the destination's firmware files in place.
                    string sDirSource = dr[m_dataVS.Columns["Folder VS TACtouch"].Ordinal].ToString();
                    if (!Directory.Exists(sDirSource)) return "Source directory not found:" + sDirSource;
                    foreach (FileInfo fi in files) File.Delete(fi.FullName);
                    DirectoryInfo diSource = new DirectoryInfo(sDirSource);
                    FileInfo[] filesSource = diSource.GetFiles(sExtension);
                    // Copying stops at the first failure and returns its message. The destination
                    // has already been cleared and may hold only some of the new files.
                    foreach (FileInfo fiSource in filesSource)
                    {
                        // The folder and file name are joined with no separator, so both the
                        // source folder value and m_sDirDestVersionHMI must end with a path
                        // separator.
                        string sSource = sDirSource + fiSource.Name;
                        string sDestination = m_sDirDestVersionHMI + fiSource.Name;
                        try
                        {
                            File.Copy(sSource, sDestination, true);
                        }
                        catch (UnauthorizedAccessException e)
                        {
                            return e.Message;
                        }
                        catch (ArgumentException e)
                        {
                            return e.Message;
                        }
                        catch (PathTooLongException e)
                        {
                            return e.Message;
                        }
                        catch (DirectoryNotFoundException e)
                        {
                            return e.Message;
                        }
                        catch (FileNotFoundException e)
                        {
                            return e.Message;
                        }
                        catch (IOException e)
                        {
                            return e.Message;
                        }
                        catch (NotSupportedException e)
                        {
                            return e.Message;
                        }
                    }
                    return "";
                }
            }
            // Reached when no row matches the board CID. In that case nothing is deleted or
            // copied.
            return "No files for version HMI";
        }
        public string GetT5_Image()
        {
            string sSuffix = "";
            // CIDs 26002 to 26005, CIDs below 26000, and an air cleaner at 26006 or above all
            // return "". The returned path is not checked for existence.
            if (m_nCIDFromBoard == 26000 || m_nCIDFromBoard == 26001) sSuffix = "T5_TAC5";
            else if (m_nCIDFromBoard >= 26006 && !m_bAirCleaner) sSuffix = "T5_TAC6";
            else return "";
            return string.Format("{0}\\{1}.png", m_sFileParamDirTarget, sSuffix);
        }

        public string GetAF_Pa_Image()
        {
            string sFileParam = "";
            string sName = "AF PA";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetBypass_Image(bool bCloseOpen)
        {
            string sFileParam = "";
            string sName = bCloseOpen?  "Bypass_Open": "Bypass_Closed";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetOutputIBA_Name()
        {
            string sOutputIBA = "";
            // Same CID ranges as GetT5_Image, except that the air cleaner flag is ignored. CIDs
            // 26002 to 26005 and below 26000 give "".
            if (m_nCIDFromBoard == 26000 || m_nCIDFromBoard == 26001) sOutputIBA = "OUT4";
            else if (m_nCIDFromBoard >= 26006) sOutputIBA = "AO4";
            return sOutputIBA;
        }
        public string GetOutputIBA_PositionInfo()
        {
            string sOutputIBA =  "";
            // Both CID ranges return the same text. Other CIDs return "".
            if (m_nCIDFromBoard == 26000 || m_nCIDFromBoard == 26001) sOutputIBA = "Connecteur en bas à droite";
            else if (m_nCIDFromBoard >= 26006) sOutputIBA = "Connecteur en bas à droite";
            return sOutputIBA;
        }

        public string GetFilters_Image()
        {
            string sFileParam = "";
            string sName = "FILTER_CHECK";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetConnectionKW()
        {
            string sConnection = "";
            string sName = "KW_CONNECTION";
            try
            {
                // ToString never throws InvalidCastException, and a DBNull cell gives "". The
                // catch below is only reached through other paths.
                sConnection= m_dataParamRec.Rows[0][sName].ToString();
            }
            catch (InvalidCastException)
            {
            }
            return sConnection;
        }

        public string GetFanBolts_Image()
        {
            // Only TYPE_BW 2 selects the first file. Every other value selects the second.
            string sFileName = TYPE_BW == 2 ? "FanBolts_ZA.jpg" : "FanBolts_EBM.jpg";
            return string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileName);
        }

        public string GetFlowGrid_Image(bool bFlowGridPresent)
        {
            string sFileName = bFlowGridPresent ? "FlowGrid.jpg" : "FlowGrid_NONE.jpg";
            return string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileName);
        }

        public string GetLPAttachedComponent_Image(string sComponent)
        {
            // Tries the CID-specific file first, then the generic one, and returns "" if neither
            // exists. With component "Fan" and CID 1234, it checks
            // "LP_Attached_Component_Fan_1234.jpg" and then "LP_Attached_Component_Fan.jpg".
            string sFileName = string.Format("LP_Attached_Component_{0}_{1}.jpg", sComponent, m_nRecCID);
            if (!File.Exists(string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileName)))
                sFileName = string.Format("LP_Attached_Component_{0}.jpg", sComponent);
            if (!File.Exists(string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileName)))
                return "";
            else
                return string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileName);
        }

        public string GetFireBypass_Image()
        {
            string sFileParam = "";
            string sName = "Fire bypass";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }
        public string GetAirConnections_Image()
        {
            string sFileParam = "";
            string sName = "AIR_CONNECTIONS";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetStickerFlow_Image()
        {
            string sFileParam = "";
            string sName = !m_bInverse ? "Sticker image (phase 2)" : "Inversed Sticker image (phase 2)";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetT_Image()
        {
            string sFileParam = "";
            string sName = !m_bInverse ? "T1, T2, T3 image(Phase1)" : "Inversed T1, T2, T3 image(Phase1)";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetKW_MEASURE_TO_KW_Image(bool bMonoTri)
        {
            string sFile = bMonoTri ? string.Format("{0}\\KW_MEASURE_TO_KW_TRI.png", m_sFileParamDirTarget):
                                        string.Format("{0}\\KW_MEASURE_TO_KW_MONO.png", m_sFileParamDirTarget);
            // This getter and the other KW_MEASURE getters return "" when the file is missing,
            // unlike the column-based getters, which never check the disk.
            return File.Exists(sFile) ? sFile : "";
        }
        public string GetKW_T_Image(bool bKwinOrKWout, bool bOnKW)
        {
            string sFile = "";
            // Maps the two flags to four files. When bKwinOrKWout is false, the file is a T4 KWin
            // image; when it is true, a T5 KWout image. bOnKW picks "to" over "OUT". The
            // non-short-circuit & gives the same result as && here.
            if (!bKwinOrKWout & bOnKW) sFile = string.Format("{0}\\T4 to KWin.png", m_sFileParamDirTarget); else
                if (!bKwinOrKWout & !bOnKW) sFile = string.Format("{0}\\T4 OUT KWin.png", m_sFileParamDirTarget); else
                    if (bKwinOrKWout & bOnKW) sFile = string.Format("{0}\\T5 to KWout.png", m_sFileParamDirTarget); else
                        if (bKwinOrKWout &! bOnKW) sFile = string.Format("{0}\\T5 OUT KWout.png", m_sFileParamDirTarget);
                            else return sFile;
            return File.Exists(sFile) ? sFile : "";
        }

        public string GetKW_MEASURE_SETUP_Image()
        {
            string sFile = string.Format("{0}\\KW_MEASURE_SETUP.png", m_sFileParamDirTarget);
            return File.Exists(sFile) ? sFile : "";
        }
        public string GetKW_MEASURE_LOAD_Image(bool bMonoTri)
        {
            string sFile = bMonoTri ? string.Format("{0}\\KW_MEASURE_LOAD_TRI.png", m_sFileParamDirTarget) :
                                        string.Format("{0}\\KW_MEASURE_LOAD_MONO.png", m_sFileParamDirTarget);
            return File.Exists(sFile) ? sFile : "";
        }
        public string GetKW_MEASURE_TO_SUPPLY_Image(bool bMonoTri)
        {
            string sFile = bMonoTri ? string.Format("{0}\\KW_MEASURE_TO_SUPPLY_TRI.png", m_sFileParamDirTarget) :
                                        string.Format("{0}\\KW_MEASURE_TO_SUPPLY_MONO.png", m_sFileParamDirTarget);
            return File.Exists(sFile) ? sFile : "";
        }

        public string GetKW_MEASURE_OFF_Image()
        {
            string sFile = string.Format("{0}\\KW_MEASURE_OFF.png", m_sFileParamDirTarget);
            return File.Exists(sFile) ? sFile : "";
        }

        public string GetKW_MEASURE_ON_Image()
        {
            string sFile = string.Format("{0}\\KW_MEASURE_ON.png", m_sFileParamDirTarget);
            return File.Exists(sFile) ? sFile : "";
        }

        public string GetT4_Image()
        {
            string sFileParam = "";
            string sName = !m_bInverse ? "T4 image(Phase1)" : "Inversed T4 image(Phase1)";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetModbusExtensionImage(short nPhase)
        {
            string sFileName = "InfoConnection.png";
            // A positive phase adds the suffix phase minus 1. Phase 1 gives "InfoConnection_0.png"
            // and phase 3 gives "InfoConnection_2.png". Zero or a negative phase keeps the plain
            // name.
            if (nPhase > 0)
            {
                short nPos = (short)sFileName.LastIndexOf('.');
                if (nPos > 0)
                {
                    string sExt = sFileName.Substring(nPos + 1);
                    sFileName = sFileName.Substring(0, nPos) + string.Format("_{0}.", nPhase - 1) + sExt;
                }
                return string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileName);
            }
            return string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileName);
        }

        public string GetTestHMI_Image(short nPhase)
        {
            // Only TAC7 boards get the TAC7 file. Every other board type gets the TAC6 one. The
            // phase suffix below follows the same rule as GetModbusExtensionImage.
            string sFileName = GetTypeCB() == TYPE_CB.TAC7 ? "InfoConnectionTAC7.png" : "InfoConnectionTAC6.png";
            if (nPhase > 0)
            {
                short nPos = (short)sFileName.LastIndexOf('.');
                if (nPos > 0)
                {
                    string sExt = sFileName.Substring(nPos + 1);
                    sFileName = sFileName.Substring(0, nPos) + string.Format("_{0}.", nPhase - 1) + sExt;
                }
                return string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileName);
            }
            return string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileName);
        }

        public string GetTestSensorCP_Image()
        {
            string sFileName = GetTypeCB() == TYPE_CB.TAC7 ? "TestSensorCPTAC7.png" : "TestSensorCPTAC6.png";
            return string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileName);
        }

        public bool KWCheckA(bool bKWinOrOut)
        {
            ushort cMaskMStatus1 = 0, cMaskMStatus2 = 0;
            bool bSyncOK = false;
            string sParamSetMessage = "";
            short nIT = 0;
            // The status masks and message filled in by RetrieveDataKW are discarded. Only bSyncOK
            // affects the result.
            RetrieveDataKW(ref cMaskMStatus1, ref cMaskMStatus2, ref bSyncOK, ref sParamSetMessage, bKWinOrOut, nIT);
            // Passes only when a KW parameter file name is set and the sync flag came back true.
            return (m_sFileParamNameKW != "") && bSyncOK;
        }
        // Nothing in the repo says where the KW module's status masks and sync state come from (no
        // register, no file layout): nothing is read and bSyncOK stays false, so KWCheckA fails.
        private void RetrieveDataKW(ref ushort cMaskMStatus1, ref ushort cMaskMStatus2, ref bool bSyncOK, ref string sParamSetMessage, bool bKWinOrOut, short nIT)
        {
            bSyncOK = false;
            sParamSetMessage = "KW data cannot be read";
        }
        public double GetAmpereKW(bool bKWinOrOut)
        {
            // This simplifies to 1000 * m_nKW * m_nKW_Volts / (sqrt(3) * V^2), with V being 230 or
            // 400. When m_nKW_Volts equals V, it is the usual three-phase current. For example,
            // m_nKW 2 at 230 V gives 2000 / (1.732 * 230), about 5.02 A.
            return 1000.0 * (KW_3x230V ? m_nKW / (Math.Sqrt(3.0) * 230.0 * 230.0 / m_nKW_Volts)
                            : m_nKW / (Math.Sqrt(3.0) * 400.0 * 400.0 / m_nKW_Volts));
        }

        public string GetWarnImageKW()
        {
            string sImageName = KW_3x230V ? "3x230V.jpg" : "3x400V.jpg";
            return string.Format("{0}\\{1}", m_sFileParamDirTarget, sImageName);
        }

        public string GetMeasureImageKW()
        {
            string sImageName = KW_3x230V ? "3x230VMeasure.jpg" : "3x400VMeasure.jpg";
            return string.Format("{0}\\{1}", m_sFileParamDirTarget, sImageName);
        }

        public string GetKW_MeasureImage(short nPhase)
        {
            // Phase 2 gives "Amp2.jpg". The file is not checked for existence.
            return string.Format("{0}\\Amp{1}.jpg", m_sFileParamDirTarget, nPhase);
        }

        public string GetFanImage(short nFan) // 1 is fan 1 in file
        {
            string sFileParam = "";
            string sName = "";
            // Only 1 selects the pulsion columns. Every other value selects the extraction
            // columns.
            if (nFan == 1)
            {
                if (!m_bInverse) sName = "Pulsion image(Phase1)"; else sName = "Inversed pulsion image(Phase1)";
            }
            else
            {
                if (!m_bInverse) sName = "Extraction image(Phase1)"; else sName = "Inversed extraction image(Phase1)";
            }
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = (string)m_dataParamRec.Rows[0][sName];
            }
            catch (InvalidCastException)
            {
            }

            // Unlike the other getters, a failed cast still reaches this line, so the result is
            // the folder followed by a lone backslash.
            return string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileParam);
        }

        public string GetKWImage(bool bKWinOrKWout)
        {
            string sFileParam = "";
            string sName = !bKWinOrKWout ? "KWIN" : "KWOUT";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = (string)m_dataParamRec.Rows[0][sName];
            }
            catch (InvalidCastException)
            {
            }

            // As in GetFanImage, a failed cast returns the folder with a trailing backslash
            // instead of "".
            return string.Format("{0}\\{1}", m_sFileParamDirTarget, sFileParam);
        }

        public string GetPressostat_Image()
        {
            string sName = "Pressostat";
            string sFileParam = "";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetPressostatTestPump_Image(short nFan, bool bOverPressure)
        {
            // nFan 1 selects pulsion and any other value selects extraction. bOverPressure then
            // swaps in the "_Plus" column for the same fan.
            string sName = nFan == 1 ? "Pressostat_Test_Pump_Pulsion" : "Pressostat_Test_Pump_Extraction";
            string sFileParam = "";
            if (bOverPressure) sName = nFan == 1 ? "Pressostat_Test_Pump_Pulsion_Plus" : "Pressostat_Test_Pump_Extraction_Plus";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public string GetRotor_Image()
        {
            string sFileParam = "";
            string sName = "Rotor drive";
            try
            {
                if ((string)m_dataParamRec.Rows[0][sName] == "") return "";
                sFileParam = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_dataParamRec.Rows[0][sName]);
            }
            catch (InvalidCastException)
            {
            }
            return sFileParam;
        }

        public void ForceBypassOpen()
        {
            // Open writes 1 and close writes 2 to the same register. UnforceBypass writes 0 to
            // that register to release it.
            WriteValueCB(1, 40223, false, 0);
        }
        public void ForceBypassClose()
        {
            WriteValueCB(2, 40223, false, 0);
        }
        public void UnforceBypass()
        {
            // Releasing with 70001 leaves the register out of restore tracking. The forcing writes
            // above pass 0, so the first of them records 0 as the value to restore.
            WriteValueCB(0, 40223, false, 70001);
        }

        public void SetBypassPos(short nPos) // call many times until satisfied
        {
            // Passes -1 as the last argument, unlike the 70001 used by the setpoint and fan
            // writes.
            WriteValueCB(nPos, 40258, false, -1);
        }

        public bool SetPreheaterSetpoint(bool bSet)
        {
            // The register depends on RX. The method always returns true, because the outcome of
            // the write is not reported.
            WriteValueCB(bSet ? 400 : -79, RX ? (ushort)43601 : (ushort)40518, false, 70001);  // Setpoint to 40C or -8°C
            return true;
        }

        public bool SetPostheaterSetpoint(bool bSet)
        {
            // Always returns true, as SetPreheaterSetpoint does.
            WriteValueCB(bSet ? 400 : 0, 40425, false, 70001);  // Setpoint to 40C or 0°C
            return true;
        }

        public void GetListOption(ref ArrayList arListOptions, ref ArrayList arListOptionsValues)
        {
            // Both lists are cleared and then filled in parallel, so entry i of the names matches
            // entry i of the values.
            arListOptions.Clear();
            arListOptionsValues.Clear();
            arListOptions.Add("CT");
            string sCT = CT? "OUI avec SMO sans ressort de rappel" : "NON";
            // CT_SpringReturn wins over CT_NoSMO, and either one replaces the text set from CT
            // even when CT is false.
            if (CT_SpringReturn) sCT = "OUI avec SMO avec ressort de rappel"; else if (CT_NoSMO) sCT = "OUI sans SMO" ;
            arListOptionsValues.Add(sCT);
            arListOptions.Add("KWin");
            arListOptionsValues.Add(m_bKWin ? "OUI" : "NON");
            arListOptions.Add("CCP");
            arListOptionsValues.Add(m_bCCP ? "OUI" : "NON");
            arListOptions.Add("KWout");
            arListOptionsValues.Add(m_bKWout ? "OUI" : "NON");
            arListOptions.Add("NV");
            arListOptionsValues.Add(NV ? "OUI" : "NON");
            arListOptions.Add("Bypass Modulant");
            arListOptionsValues.Add(m_bBypassMod ? "OUI" : "NON");
            arListOptions.Add("Protection antigel avec bypass Modulant");
            // Shows "NA" without a modulating bypass. Otherwise it shows the state of m_bAF_BP.
            arListOptionsValues.Add(!m_bBypassMod ? "NA" :  m_bAF_BP? "OUI" : "NON");
            arListOptions.Add("Kit Defrost");
            arListOptionsValues.Add(AF_PA ? "OUI" : "NON");
            arListOptions.Add("No Antifrost");
            arListOptionsValues.Add(m_bAF_NONE ? "OUI" : "NON");
            arListOptions.Add("Mode Couple Constant");
            arListOptionsValues.Add(TQ ? "OUI" : "NON");
            arListOptions.Add("Fire Bypass");
            arListOptionsValues.Add(m_bFireBP ? "OUI" : "NON");
            arListOptions.Add("Pompe Condensat");
            arListOptionsValues.Add(m_bDrainPump ? "OUI" : "NON");
            arListOptions.Add("Langue");
            arListOptionsValues.Add(GetLanguage(1));
            // The second language row is added only when GetLanguage(2) is not "", so the list
            // length varies by one.
            if (GetLanguage(2) != "")
            {
                arListOptions.Add("Langue n°2");
                arListOptionsValues.Add(GetLanguage(2));
            }
            arListOptions.Add("Unité débit");
            arListOptionsValues.Add(TQ ? "NA" : (m_bLiterPerSecond ? "l/s" : "m3/h"));
            arListOptions.Add("Puissance KW");
            arListOptionsValues.Add(KWIN || KWOUT ? (KW_3x230V ? "3x230V" : "3x400V") : "NA");
            arListOptions.Add("Sonde CO2");
            arListOptionsValues.Add(CO2 ? "OUI" : "NON");
            arListOptions.Add("Sonde RH");
            arListOptionsValues.Add(RH ? "OUI" : "NON");
            arListOptions.Add("Sonde T° antigel de contact");
            arListOptionsValues.Add(SURFACE_AF_T_SENSOR ? "OUI" : "NON");
            arListOptions.Add("Pressostat");
            arListOptionsValues.Add(PRESSOSTAT ? "OUI" : "NON");
            arListOptions.Add("Potentiomètre");
            arListOptionsValues.Add(POTENTIOMETER ? "OUI" : "NON");
            arListOptions.Add("Toiture VEX");
            arListOptionsValues.Add(VEX ? "OUI" : "NON");
        }

        public string GetLanguage(short nLanguageNum)
        {
            // Any number other than 1 reads the second language field.
            short nLanguage = nLanguageNum == 1 ? m_nLanguage : m_nLanguage2;
            string sLanguage = "Anglais";
            // Codes 1 to 10 map to names and -1 maps to "". Every other code, 0 included, falls
            // back to "Anglais".
            if (nLanguage == 1) sLanguage = "Français"; else if (nLanguage == 3) sLanguage = "Néerlandais";
            else if (nLanguage == 2) sLanguage = "Allemand"; else if (nLanguage == 4) sLanguage = "Suèdois";
            else if (nLanguage == 5) sLanguage = "Dannois"; else if (nLanguage == 6) sLanguage = "Norvégien";
            else if (nLanguage == 7) sLanguage = "Polonais"; else if (nLanguage == 8) sLanguage = "Hongrois";
            else if (nLanguage == 9) sLanguage = "Italien"; else if (nLanguage == 10) sLanguage = "Espagnol";
            else if (nLanguage == -1) sLanguage = "";

            return sLanguage;
        }
        public int GetPhysicalValue(TYPE_SENSOR typeSensor)
        {
            switch (typeSensor)
            {
                case TYPE_SENSOR.CO2:
                    return GetCO2();
                case TYPE_SENSOR.RH:
                    return GetRH();
                // Sensor types other than CO2 and RH read as 0.
                default: return 0;
            }
        }
        public bool GetValidInput(TYPE_SENSOR typeSensor, ref int nVmin, ref int nVmax)
        {
            nVmin = 0;
            nVmax = 0;
            int nIT = 0;
            switch (typeSensor)
            {
                case TYPE_SENSOR.CO2:
                    // The bounds are on the same tenfold scale of the input that GetCO2 divides by
                    // 10. With m_nVMinCO2 0 and m_nVMaxCO2 10, a reading must fall strictly
                    // between 5 and 100.
                    nVmin = 10 * m_nVMinCO2 + 5; // 5 for approximation +0.5V
                    nVmax = 10 * m_nVMaxCO2;
                    nIT = GetInK2();
                    break;
                case TYPE_SENSOR.RH:
                    nVmin = 10 * m_nVMinRH + 5;
                    nVmax = 10 * m_nVMaxRH;
                    // RH is read on input K3 when CO2 is also tested, and on K2 otherwise. GetRH
                    // uses the same choice.
                    nIT = CO2_TO_TEST ? GetInK3() : GetInK2();
                    break;
            }
            // An unlisted sensor type leaves all three values at 0, so the strict comparison
            // returns false.
            return nIT > nVmin && nIT < nVmax;
        }


        protected int GetCO2()
        {
            // Linear integer interpolation of the input between the voltage and value limits. With
            // min 0, max 2000, voltage range 0 to 10 and input 55, integer division gives 55/10 =
            // 5 and 2000*5/10 = 1000. A zero voltage span returns 0.
            return CO2_TO_TEST ? (m_nVMaxCO2 - m_nVMinCO2 == 0 ? 0 :
                                m_nMinCO2 + (m_nMaxCO2 - m_nMinCO2) * (GetInK2() / 10 - m_nVMinCO2) / (m_nVMaxCO2 - m_nVMinCO2)) : 0;
        }
        protected int GetRH()
        {
            // Same interpolation as GetCO2 for RH, reading K3 when CO2 is tested and K2 otherwise.
            // It returns 0 when RH is not tested.
            return !RH_TO_TEST ? 0 : !CO2_TO_TEST ? m_nMinRH + (m_nMaxRH - m_nMinRH) * (GetInK2() / 10 - m_nVMinRH) / (m_nVMaxRH - m_nVMinRH) :
                    m_nMinRH + (m_nMaxRH - m_nMinRH) * (GetInK3() / 10 - m_nVMinRH) / (m_nVMaxRH - m_nVMinRH);
        }

        public void RunFan(short nFan, bool bRun) // 1 is fan1
        {
            // Post ventilation is disabled before every fan write, whether starting or stopping.
            DisablePostVentilationForQC();
            // Running writes the torque setpoint when TQ is set, and the airflow setpoint
            // otherwise. Fan 1 uses 40548 and any other value uses 40549.
            if (bRun) WriteValueCB(TQ ? m_nTQ : m_nAirflow, (ushort)(nFan == 1 ? 40548 : 40549), false, 70001);
            else WriteValueCB(0, (ushort)(nFan == 1 ? 40548 : 40549), false, 70001);
            return;
        }
        public void SetSpeedRX(short nRPM)
        {
            WriteValueCB(nRPM, 40259, false, -1);
            // The value is recorded locally after the write, whatever the write's outcome.
            m_nSpeedRxSetpoint = nRPM;
        }
        public void SetSpeedRXat10V(short nRPM)
        {
            WriteValueCB(nRPM, 40606, false, 70001);
            return;
        }
        public short GetSpeedRXAt10V(bool bOrg)
        {
            ushort nReg = 40606;
            short nResponse = -2;
            // Returns -1 when the register cannot be read. The board address is parsed from
            // m_sModbusAddress text on each call.
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nReg, ref nResponse)) return -1;
            // The first successful read while the cache is negative is kept as the original value.
            // To capture the value before SetSpeedRXat10V changes it, this must be called first.
            if (m_nOrgRXSpeedAt10V < 0) m_nOrgRXSpeedAt10V = nResponse;
            return bOrg? m_nOrgRXSpeedAt10V : nResponse;
        }
        // 1 for fan1 and 2 for fan2, 3 for both
        public bool IsPressureAlarmIn(short nFan)
        {
            ushort nReg = 40303;
            short nResponse = -2;
            // Only the combined request on a TAC7 board reads bit 1 of 40304. Every other case,
            // fans 1 and 2 included, reads bit 6 of 40303.
            if (nFan == 3 && GetTypeCB() == TYPE_CB.TAC7) // both on 40304
            {
                nReg = 40304;
                // A failed read gives false, so an unreadable board reports no alarm. The same
                // holds for the two bypass and rotor checks below.
                return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nReg, ref nResponse) && ((nResponse >> 1) & 1) == 1;
            }
            else // P.AIR.IN FAN2. If IN, then FAN_2_AIR_STATUS
                return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nReg, ref nResponse) && ((nResponse >> 6) & 1) == 1;
        }

        public bool IsBypassPosAlarm()
        {
            ushort nReg = 40304;
            short nResponse = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nReg, ref nResponse) && ((nResponse >> 5) & 1) == 1; // PB.BYPPOS
        }

        public bool IsRotorSpeedAlarm()
        {
            ushort nReg = 40304;
            short nResponse = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nReg, ref nResponse) && ((nResponse >> 4) & 1) == 1; // PB.ROT
        }

        public void GetActiveAlarmList(ref string sActiveAlarms)
        {
            sActiveAlarms = "";
            // Reads GetBitmapQRegisters consecutive registers from the bitmap start register. Bit
            // i of register j maps to row j*16+i of m_dataAlarms, so the alarm table's first row
            // must match bit 0 of the start register.
            short nRegisterQ = (short)GetBitmapQRegisters();
            short nResponse = -2;
            ushort nStartRegister = GetBitmapStartRegister();

            DataRow[] drAlarms = m_dataAlarms.Select();

            for (short j = 0; j < nRegisterQ; j++)
            {
                if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nStartRegister + j), ref nResponse))
                    continue;

                for (short i = 0; i < 16; i++)
                {
                    // Stops at the end of the alarm table. With 20 rows, register 1 contributes
                    // only bits 0 to 3.
                    if (j * 16 + i + 1 > drAlarms.Length) break;

                    if (((nResponse >> i) & 1) == 1)
                    {
                        if (KWIN && nStartRegister + j == 40303 && i == 11) continue; // Fan Silence Delay not applicable for KWIN
                        // The NV uses overpressure sensor, not PBCHUTE, and only on overpressure (PB.CHUTE), not on underpressure (PB.F2_AIR_O)
                        if ((KWOUT || NV) && nStartRegister + j == 40303 && i == 15) continue;
                        // When m_bFilterAlarmPa is set, the alarms on bit 6 of 40303 and bit 1 of
                        // 40304 are left out.
                        if (m_bFilterAlarmPa && ((nStartRegister + j == 40303 && i == 6) || (nStartRegister + j == 40304 && i == 1))) continue;
                        // Type 1 hides bits 4, 5, 8 and 9 of 40302. TAC7 below hides bit 9 of
                        // 40303.
                        if (m_nTypeBW == 1 && nStartRegister + j == 40302 && (i == 4 || i == 5 || i == 8 || i == 9)) continue;
                        if (GetTypeCB() == TYPE_CB.TAC7 && nStartRegister + j == 40303 && i == 9) continue;
                        // Alarm names are joined with CRLF and have no trailing separator.
                        if (sActiveAlarms.Length > 0) sActiveAlarms += "\r\n";
                        sActiveAlarms += drAlarms[j * 16 + i]["Alarms"];
                    }
                }
            }
        }

        protected override void GetNextGroupRegToRead(ref ushort nStartRegister, ref short nQRegister)
        {
            short nResponse = 0;
            // get back bypass and rotor speeds
            List<KeyValuePair<ushort, int>> arRestoreEntries = m_mapRegisterToValueRestore.ToList();
            for (short j = 0; j < arRestoreEntries.Count; j++)
            {
                // Only entries whose stored value is 70000 or more are refreshed from the board.
                // The WriteValueCB calls that pass 70000 as the last argument register such an
                // entry, so the register's live value replaces the marker before the base class
                // picks the next group to read. The loop stops at the first failed read, which
                // leaves the later entries still holding the marker.
                if (arRestoreEntries[j].Value < 70000) continue;
                if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), arRestoreEntries[j].Key, ref nResponse))
                    break;
                m_mapRegisterToValueRestore[arRestoreEntries[j].Key] = nResponse;
            }

            // The base class runs after the refresh, so it sees the updated restore values.
            base.GetNextGroupRegToRead(ref nStartRegister, ref nQRegister);
        }

    }
}
