/*
 * Loads this QC station's settings and data and helps drive the operator dialogs. LoadDoc parses
 * Config.xml into fields: paths, database link files, flags, registers to save, a shift calendar
 * and the wattmeter Modbus link. LoadData then reads several sheets of the parameter workbook into
 * DataTables. GetVersionInfo looks up the board's CID in the software-update table, copies the
 * application and EEPROM files into the application folder and, for HMI tests, picks the newest
 * matching touch-panel file. ShowMessage and its delayed variant route operator messages through
 * FormMessage, and ExecuteQuerryFromFile runs a one-off SQL script. Every path here is built from
 * m_sDirApp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Threading;
using System.Data.SqlClient;
using DataTACLib;
using ModbusLib;

namespace DataQCLib
{
    public partial class DataQC : DataTAC
    {
                                                     // QC
        private string			m_gDB_QC_User = "qc_user";
        private string			m_gDB_QC_Pswd = "<qc-db-password>";
        private string			m_gDB_LabelSN_User = "sa";
        private string			m_gDB_LabelSN_Pswd = "<label-db-password>";
        private string			m_gDB_Popup_User = "popup_user";
        private string			m_gDB_Popup_Pswd = "<popup-db-password>";
        /// <summary>
        /// ParseConfigUSB reads the ConfigUSB section only when this equals USB; while it is still
        /// UNDEFINED, that method returns false at once.
        /// </summary>
        private TYPE_COM_QC		m_nTypeComQC = TYPE_COM_QC.UNDEFINED;

                                                        // Param from Config.xml
                                                        // Wattmeter
        // Wattmeter Modbus Communication Vars
        public Modbus   m_modbusWattmeter = null;
        /// <summary>
        /// Serial settings used when the wattmeter is reached over RTU; LoadDoc overwrites them
        /// from the ConfigWattMeter attributes Port, Baudrate and Parity.
        /// </summary>
        protected string        m_sPortRTUWattMeter = "COM1";
        public string        m_sSpeedRTUWattMeter = "9600";
        public string        m_sParityRTUWattMeter = "NONE";
        /// <summary>
        /// TCP/IP endpoint of the wattmeter; setting HostAddress or HostPort in Config.xml also
        /// switches a still undefined link type to TCP/IP.
        /// </summary>
        public string        m_sHostWattMeter = "192.168.0.2";
        public string        m_sHostPortWattMeter = "502";
        public string        m_sModbusAddressWattMeter = "1";
        public ushort        m_nOffsetAddressWattMeter = 40001;
        /// <summary>
        /// Starts UNDEFINED; LoadDoc sets it from ComType or from the host attributes, and falls
        /// back to RTU when the section sets none of them.
        /// </summary>
        private Modbus.ModbusType m_modbusTypeWattMeter = Modbus.ModbusType.UNDEFINED;
        protected Dictionary<ushort, DateTime>	m_mapRegisterToTimeReadWattMeter = new Dictionary<ushort, DateTime>();

        // Test 
        private short           m_nTimeRamp = 0;
        private short           m_nTimeStable = 0;
        private bool            m_bTimeExtraApply = false;
        /// <summary>
        /// The extra time is clamped by LoadDoc to 0..300 tenths of a second, at most thirty
        /// seconds.
        /// </summary>
        private short           m_nTimeExtra = 0;
        /// <summary>
        /// Allowed percentage deviation for voltage and for current, read from PercentTolleranceV
        /// and PercentTolleranceA as doubles.
        /// </summary>
        private double          m_dTollerencePercentV = 0.0;
        private double          m_dTollerencePercentI = 0.0;
        /// <summary>
        /// Set from the Config attributes RedoStep, PrintLabel and Test; only the exact text "1"
        /// sets a flag, and any other value clears it.
        /// </summary>
        private bool            m_bRedoStep = false;
        private bool            m_bPrintLabel = false;
        private bool            m_bTest = false;
        private short           m_nReadCriticalParamQ = 0;
        private short           m_nReadCriticalParamQRetry = 0;
        /// <summary>
        /// Defaults to 400 and is replaced by the Config attribute KW_VOLTS; a non-numeric or
        /// out-of-range value makes Convert.ToInt16 throw while loading.
        /// </summary>
        private short           m_nKW_Volts = 400;

        // Param file
        protected string		m_sFileParamDir = "";
        /// <summary>
        /// Set by LoadData to the Data folder under the application directory; the workbook named
        /// by m_sFileParamName is opened there.
        /// </summary>
        protected string		m_sFileParamDirTarget = "";
        protected string		m_sFileParamName = "";
        protected string		m_sFileParamNameKW = "";
        protected string		m_sFileLabelQC = "";
        // Destination directory for Version HMI file
        private string			m_sDirDestVersionHMI = "";
        // Access Data Link QC
        private string			m_sUdl_dbEDNAQC = "";
                                // Access Data Link Label AHU S/N
        private string			m_sUdl_dbLabelSN = "";
        // Access Data Link Popup
        private string			m_sUdl_dbPopup = "";
        // Time 
        private DateTime		m_timeStart = new DateTime();
        // Data Tables from Excel
        protected DataTable		m_dataParam = null;
        /// <summary>
        /// LoadData fills m_dataAlarms, m_dataOperators, m_dataVS, m_dataMI, m_dataMC, m_dataSCH
        /// and m_dataOptionsAC, each from one workbook sheet.
        /// </summary>
        protected DataTable		m_dataOperators = null;
        protected DataTable		m_dataParamRec = null;
        protected DataTable		m_dataAlarms = null;
        /// <summary>
        /// GetVersionInfo matches rows on the board CID in column 0. It reads the application path
        /// from column 1, the EEPROM path from column 2, the last version from column 3 and the
        /// minimum HMI version from column 5. It also reads a column named Folder VS TACtouch.
        /// </summary>
        protected DataTable		m_dataVS = null;
        protected DataTable		m_dataMI = null;
        protected DataTable		m_dataMC = null;
        protected DataTable		m_dataSCH = null;
        protected DataTable		m_dataCustomCheck = null;
        protected DataTable     m_dataOptionsAC = null;
                                                        // Variables from SQL 
        protected short			m_nSpeedRxSetpoint = 0;
        protected string		m_sRecOrder = "";
        protected string		m_sRecOption = "";
        protected string		m_sRecSN = "";
        protected string		m_sOperator = "";
        protected int			m_nRecCID = -1;
        private int				m_nCliNumDB = -1;
        protected string		m_sREC_SN = "";
        protected string		m_sOptions = "";
        protected string		m_sCustomer = "";
        protected int			m_nTypeBW = 0;
        private bool            m_bAirCleaner = false;
        // Variable to TAC touch EXE
        private string m_sTACtouchVS = "";
        /// <summary>
        /// Results of the touch-panel file search in GetVersionInfo: the S and C parts of the best
        /// file name, and the position in m_arTACtouchVH of its H part, or -1 when none matched.
        /// </summary>
        private string m_sTACtouchVB = "";
        /// <summary>
        /// Each entry, with its dots removed, is compared with the first two characters of a file's
        /// H part.
        /// </summary>
        private List<string> m_arTACtouchVH = new List<string>();
        private short m_nTACtouchVHIndex = -1;
        //  Check process testing variables
        private int			m_nTestID = -1;
        private bool            m_bUpdateOnly = false;

        // Flags received from UI to Know Note To Tester 
        private short			m_nQFailures = 0;
        protected bool			m_bInverse = false;
        protected bool			m_bKWin = false;
        protected bool			m_bCCP = false;
        protected bool			m_bBypassMod = false;
        protected bool			m_bKWout = false;
        protected bool          m_bKWoutOverUser = false;	// Overwrite KWout control
        protected bool			m_bKWoutCheckedByUserV1 = false;
                                // Kit after drive
        protected bool			m_bKitAfDPaCheckedByUserV1 = false;
                                // Kit AirCleaner
        protected bool			m_bKitCACheckedByUserV1 = false;
        protected bool			m_bNV = false;
        protected bool			m_bCT = false;
        protected bool			m_bCT_SpringReturn = false;
        protected bool			m_bCT_NoSMO = false;
        protected bool			m_bAF_BP = false;
        protected bool			m_bAF_PA = false;
        protected bool			m_bAF_NONE = false;
        protected bool			m_bTQ = false;
        protected bool			m_bFireBP = false;
        protected bool			m_bDrainPump = false;
        protected short			m_nLanguage = 0;
        protected short			m_nLanguage2 = -1;
        protected bool			m_bLiterPerSecond = false;
        protected bool			m_b3x230V = false;
        protected bool			m_bCO2 = false;
        protected bool			m_bRH = false;
        protected bool          m_bSurfaceAFTSensor = false; // aft device is a surface mounted sensor
        protected bool			m_bPressostat = false;
        protected bool			m_bPotentiometer = false;
        protected bool          m_bVEX = false;
        protected bool          m_bFilterAlarmPa = false;       // Alarm Filtersensor in pressure
        private bool			m_bSpecialVersionBarcode = false;
        private string			m_sDigitK1 = "";
        private string			m_sVersionBarcode = "";
        // Param readed from BOARD
        protected short			m_nParamRestored = -1;
        protected int			m_nAirflow = 0;
        protected string		m_sUnitName = "";
        protected string		m_sBarcodeForced = "0";
        // Criticals Params
        protected int			m_nTQ = 0;
        protected int			m_nStartTorque = 0;
        protected int			m_nAFdPaMin = 0;
        protected int			m_nAFdPaMax = 0;
        // KW
        protected int			m_nKW = 0;
        // CO2 y RH
        protected int			m_nMinCO2 = 0;
        protected int			m_nMaxCO2 = 0;
        protected int			m_nVMinCO2 = 0;
        protected int			m_nVMaxCO2 = 0;
        protected int			m_nQMinCO2 = 0;
        protected int			m_nQMaxCO2 = 0;
        protected int			m_nMinRH = 0;
        protected int			m_nMaxRH = 0;
        protected int			m_nVMinRH = 0;
        protected int			m_nVMaxRH = 0;
        protected int			m_nQMinRH = 0;
        protected int			m_nQMaxRH = 0;
        protected int			m_nQnominal = 0;
        protected int			m_nRxRPM_10V = -1;

        protected int           m_nSensorTypeCA = 0;            // Type sensor device
        protected short         m_nLP = 0;
        private Dictionary<ushort, int>	m_mapRegisterToValueRestore = new Dictionary<ushort, int>();
        // Init to reset 
        protected short         m_nOrgRXSpeedAt10V = -1;
        // Message to operator form
        protected FormMessage	m_formMessage = null;

        // Wattmeter Modbus Communication Variables
        private List<short> m_arWattmeterRelayActive = new List<short>();
        /// <summary>
        /// Compared as text with the first two characters of a touch-panel file's H part, so only a
        /// two-digit value can ever match; 12 matches a file with H12.3, while 5 matches nothing.
        /// </summary>
        private short m_nQ_HMI = 0;

        // QC without fan to test only Pcoweb, Weeling, etc...
        private bool m_bQC_WithoutFan = false;

        // Shifts
        private Dictionary<Int16, List<KeyValuePair<DateTime, DateTime>>> m_mapShiftToHours = null;
        /// <summary>
        /// Filled by LoadDoc. The maps hold shift number to its list of start and end times,
        /// weekday name to shift, and calendar date text to shift. The date keys are plain strings,
        /// exactly as written in Config.xml.
        /// </summary>
        private Dictionary<string, Int16> m_mapWeekDayToShift = null;
        private Dictionary<string, Int16> m_mapCalendarDayToShift = null;

        // Wattmeter writes
        protected Dictionary<ushort, DateTime> m_mapRegisterToTimeWriteWattmeter = new Dictionary<ushort, DateTime>();
        protected Dictionary<ushort, int> m_mapRegisterToValueWriteWattmeter = new Dictionary<ushort, int>();
        protected Dictionary<ushort, int> m_mapRegisterToValueWriteLastWattmeter = new Dictionary<ushort, int>();
        protected Dictionary<ushort, short> m_mapRegisterToRetryWriteWattmeter = new Dictionary<ushort, short>();
        protected List<ushort> m_arRegistersToWriteWattmeter = new List<ushort>();
        protected List<int> m_arValuesToWriteWattmeter = new List<int>();
        public DataQC()
        {
            Reset(false);
        }
        // CheckBox INFO to User
        public short ShowMessage(string sMessage, bool bModal = false, string sTextOK="", string sTextCancel="", bool bResetCB=false, bool bDelayed=false)
        {
            // A delayed message is only queued: it is appended to the shared static
            // FormMessage.MESSAGE_DELAYED text for ShowMessageDelayed to show later. The call
            // returns 1 without waiting for the operator.
            if (bDelayed)
            {
                FormMessage.MESSAGE_DELAYED = FormMessage.AddMessage(sMessage, FormMessage.MESSAGE_DELAYED);
                return 1;
            }
            else
            {
                short nRtn = 0;
                // A non-modal message reuses the single m_formMessage window and creates a new one
                // only when none exists or it was closed, so successive calls add text to the same
                // window.
                if (!bModal)
                {
                    if (m_formMessage == null || m_formMessage.IsDisposed)
                        m_formMessage = new FormMessage(sTextOK, sTextCancel, bResetCB);
                    m_formMessage.Show();
                    m_formMessage.AddMessage(sMessage);
                    // RESULT is read right after the non-blocking Show, so it holds whatever the
                    // form reports at that moment rather than an answer to this message.
                    nRtn = m_formMessage.RESULT;
                }
                else
                {
                    // A modal message gets its own window, which blocks this thread until the
                    // operator closes it.
                    FormMessage formMessage = new FormMessage(sTextOK, sTextCancel, bResetCB);
                    formMessage.AddMessage(sMessage);
                    // The communication state is sampled before the dialog opens, so ResetCom runs
                    // after the blocking dialog only when a link was active beforehand.
                    bool bCommunicating = IsCommunicating();
                    formMessage.ShowDialog();
                    if (bCommunicating)
                        ResetCom();
                    nRtn = formMessage.RESULT;
                    // Reset Counter Board due to a message (end of the message)
                    if (bResetCB && nRtn == 0)
                        DoReset(1);
                }
                return nRtn;
            }
        }
        public short ShowMessageDelayed()
        {
            // When nothing is queued, this returns 1, as a delayed ShowMessage does. Otherwise the
            // whole queue is shown in one modal OK dialog and the dialog's result is returned.
            if (FormMessage.MESSAGE_DELAYED == "")
                return 1;
            else
            {
                short nRtn = ShowMessage(FormMessage.MESSAGE_DELAYED, true, "OK", "");
                // The queue is cleared only after the dialog returns.
                FormMessage.MESSAGE_DELAYED = "";
                return nRtn;
            }
        }
        /// <summary>
        /// Returns the queued text without clearing it.
        /// </summary>
        public string GetMessageDelayed()
        {
            return FormMessage.MESSAGE_DELAYED;
        }

        /// <summary>
        /// Runs a one-off SQL script. If Querry_QC_AHU_TAC.txt exists in the application folder,
        /// its lines are joined and executed against the QC database. The file is then deleted, so
        /// the same script is not run by a later call.
        /// </summary>
        private void ExecuteQuerryFromFile()
        {
            string sFile = string.Format("{0}\\Querry_QC_AHU_TAC.txt", m_sDirApp);
            if (!File.Exists(sFile)) return;
            OleDbConnection connectionUDL;
            // The data link file is opened through OleDbConnection only to read its DataSource and
            // Database. Those values then build a SqlClient connection that logs in with the QC
            // account fields.
            connectionUDL = new OleDbConnection(string.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            SqlConnection connectionSQL = new SqlConnection(string.Format("Server={0};Database={1};User ID={2};Password={3};", connectionUDL.DataSource, connectionUDL.Database, m_gDB_QC_User, m_gDB_QC_Pswd));
            try
            {
                // If the server cannot be reached, the error is shown and the method returns
                // before reading the file, so the script stays in place for the next call.
                connectionSQL.Open();
            }
            catch (SqlException e)
            {
                ShowMessage(e.Message);
                return;
            }
            string sQuerry = "";
            try
            {
                // Non-blank lines are joined with single spaces, so a multi-line script becomes
                // one command: lines "UPDATE T", "" and "SET A=1" give "UPDATE T SET A=1". Because
                // no line break survives, a line ending in a -- comment turns the rest of the
                // script into comment text.
                StreamReader reader = File.OpenText(sFile);
                while (reader.Peek() >= 0)
                {
                    string sLine = reader.ReadLine();
                    if (sLine.Trim() == "") continue;
                    if (sQuerry != "")
                        sQuerry += " ";
                    sQuerry += sLine;
                }
                reader.Close();
            }
            catch (Exception e)
            {
                ShowMessage(e.Message);
                // If reading fails, nothing is run and the file is kept.
                connectionSQL.Close();
                return;
            }
            // The file is deleted once ExecuteQuerrySafe returns; this method does not look at
            // that call's outcome.
            SqlCommand command = new SqlCommand(sQuerry, connectionSQL);
            ExecuteQuerrySafe(connectionSQL, command);
            File.Delete(sFile);
        }

        /// <summary>
        /// Config.xml always lives directly in the application folder.
        /// </summary>
        public string GetConfigXML()
        {
            return m_sDirApp + "\\Config.xml";
        }

        /// <summary>
        /// Parses Config.xml first, because the workbook name m_sFileParamName comes from its
        /// Config element. Returns false without loading any table when either the shipped
        /// serial-number CSV or the workbook is missing.
        /// </summary>
        public bool LoadData()
        {
            LoadDoc(GetConfigXML());
            m_sFileParamDirTarget = m_sDirApp + "\\Data";
            m_sFileSN = m_sDirApp + "\\Data\\Shipped_Serial_Numbers.csv";
            string sFileParamPath = string.Format("{0}\\{1}", m_sFileParamDirTarget, m_sFileParamName);
            if (!File.Exists(m_sFileSN) || !File.Exists(sFileParamPath)) return false;
            // The workbook is read through the Jet OLE DB provider as an Excel 8.0 file, and each
            // sheet is queried as a table whose name ends in $.
            string provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; data source={0}; Extended Properties=Excel 8.0;", sFileParamPath);
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter("SELECT * FROM [Alarms$]", provider);
            // A fresh DataSet is created for every sheet, so each kept table belongs to its own
            // DataSet.
            DataSet dataSet = new DataSet();
            dataAdapter.Fill(dataSet, "Alarms");
            m_dataAlarms = dataSet.Tables["Alarms"];

            dataAdapter = new OleDbDataAdapter("SELECT * FROM [Initials$]", provider);
            dataSet = new DataSet();
            dataAdapter.Fill(dataSet, "Initials");
            m_dataOperators = dataSet.Tables["Initials"];
            dataAdapter = new OleDbDataAdapter("SELECT * FROM [SoftwareUpdate$]", provider);
            dataSet = new DataSet();
            dataAdapter.Fill(dataSet, "SoftwareUpdate");
            m_dataVS = dataSet.Tables["SoftwareUpdate"];
            dataAdapter = new OleDbDataAdapter("SELECT * FROM [MI$]", provider);
            dataSet = new DataSet();
            dataAdapter.Fill(dataSet, "MI");
            m_dataMI = dataSet.Tables["MI"];
            dataAdapter = new OleDbDataAdapter("SELECT * FROM [MC$]", provider);
            dataSet = new DataSet();
            dataAdapter.Fill(dataSet, "MC");
            m_dataMC = dataSet.Tables["MC"];
            dataAdapter = new OleDbDataAdapter("SELECT * FROM [SCH$]", provider);
            dataSet = new DataSet();
            dataAdapter.Fill(dataSet, "SCH");
            m_dataSCH = dataSet.Tables["SCH"];
            dataAdapter = new OleDbDataAdapter("SELECT * FROM [OptionsAirCleaner$]", provider);
            dataSet = new DataSet();
            dataAdapter.Fill(dataSet, "OptionsAirCleaner");
            m_dataOptionsAC = dataSet.Tables["OptionsAirCleaner"];
            return true;
        }
        /// <summary>
        /// Reads Config.xml after the base class has loaded it: the USB link first, then the Config
        /// attributes, registers to save, shift calendar and wattmeter link. Those later parts are
        /// read only when there is exactly one Config element. With none or several, they are
        /// skipped and true is still returned.
        /// </summary>
        public override bool LoadDoc(string sFile)
        {
            // Parse XML
            if (!base.LoadDoc(sFile)) return false;
            // ParseConfigUSB must run before the register list below is read, because on a USB
            // station it replaces m_arRegToSave and both register maps with empty ones.
            ParseConfigUSB(m_docConfig);
            XmlNodeList nodeList = m_docConfig.GetElementsByTagName("Config");
            XmlNode node = null;
            if (nodeList.Count == 1)
            {
                node = nodeList.Item(0);
                for (short i = 0; node != null && i < node.Attributes.Count; i++)
                {
                    // Attributes are matched by exact name; unknown names are ignored, and a
                    // repeated name lets its last value win.
                    if (node.Attributes[i].Name == "DirParam")
                        m_sFileParamDir = node.Attributes[i].Value;
                    else if (node.Attributes[i].Name == "NameParam")
                        m_sFileParamName = node.Attributes[i].Value;
                    else if (node.Attributes[i].Name == "NameParamKW")
                        m_sFileParamNameKW = node.Attributes[i].Value;
                    else if (node.Attributes[i].Name == "FileLabelQC")
                        m_sFileLabelQC = node.Attributes[i].Value;
                    else if (node.Attributes[i].Name == "Udl_dbEDNAQC")
                        m_sUdl_dbEDNAQC = node.Attributes[i].Value;
                    else if (node.Attributes[i].Name == "Udl_dbLabelSN")
                        m_sUdl_dbLabelSN = node.Attributes[i].Value;
                    else if (node.Attributes[i].Name == "Udl_dbPopup")
                        m_sUdl_dbPopup = node.Attributes[i].Value;
                    // Operational
                    else if (node.Attributes[i].Name == "RedoStep")
                        m_bRedoStep = node.Attributes[i].Value == "1";
                    else if (node.Attributes[i].Name == "PrintLabel")
                        m_bPrintLabel = node.Attributes[i].Value == "1";
                    else if (node.Attributes[i].Name == "KW_VOLTS")
                        m_nKW_Volts = Convert.ToInt16(node.Attributes[i].Value);
                    else if (node.Attributes[i].Name == "DirDestVersionHMI")
                        m_sDirDestVersionHMI = node.Attributes[i].Value;
                    else if (node.Attributes[i].Name == "Test")
                        m_bTest = node.Attributes[i].Value == "1";
                }
                // Each child of WritableRegistersToSaveAfterQC describes one register. Num appends
                // the register, and Desc and Type_32 attach to the last one appended, so Num must
                // come first. A Desc before any Num indexes position -1 and throws, and a register
                // number seen twice makes the Desc or Type_32 Add throw.
                nodeList = m_docConfig.GetElementsByTagName("WritableRegistersToSaveAfterQC");
                node = null;
                if (nodeList.Count == 1)
                {
                    node = nodeList.Item(0);
                    for (short e = 0; node != null && e < node.ChildNodes.Count; e++)
                    {
                        XmlNode nodeRegister = node.ChildNodes.Item(e);
                        if (nodeRegister == null || nodeRegister.Attributes.Count == 0) continue;
                        for (short i = 0; nodeRegister != null && i < nodeRegister.Attributes.Count; i++)
                        {
                            // Type_32 records type 1 for the register whatever the attribute's
                            // value; registers without it get no type entry.
                            if (nodeRegister.Attributes[i].Name == "Num")
                                m_arRegToSave.Add(Convert.ToUInt16(nodeRegister.Attributes[i].Value));
                            else if (nodeRegister.Attributes[i].Name == "Desc")
                                m_mapRegisterToDesc.Add(m_arRegToSave[m_arRegToSave.Count - 1], nodeRegister.Attributes[i].Value);
                            else if (nodeRegister.Attributes[i].Name == "Type_32")
                                m_mapRegisterToType.Add(m_arRegToSave[m_arRegToSave.Count - 1], 1);
                        }
                    }
                }

                // Shift
                m_mapShiftToHours = new Dictionary<Int16, List<KeyValuePair<DateTime, DateTime>>>();
                List<KeyValuePair<DateTime, DateTime>> arTimes = new List<KeyValuePair<DateTime, DateTime>>();
                m_mapWeekDayToShift = new Dictionary<string, Int16>();
                m_mapCalendarDayToShift = new Dictionary<string, Int16>();
                // Each Shift element becomes one map entry keyed by its Num; a Shift without Num
                // is keyed -1, and two Shifts with the same key make Add throw.
                nodeList = m_docConfig.GetElementsByTagName("Shift");
                for (short e = 0; e < nodeList.Count; e++)
                {
                    node = nodeList.Item(e);
                    arTimes = new List<KeyValuePair<DateTime, DateTime>>();
                    Int16 nShiftNum = -1;
                    for (short f = 0; node != null && f < node.Attributes.Count; f++)
                    {
                        if (node.Attributes[f].Name == "Num")
                            nShiftNum = Convert.ToInt16(node.Attributes[f].Value);
                    }
                    for (short h = 0; node != null && h < node.ChildNodes.Count; h++)
                    {
                        XmlNode nodeShiftTime = node.ChildNodes.Item(h);
                        if (nodeShiftTime == null || nodeShiftTime.Attributes.Count == 0) continue;
                        if (nodeShiftTime.Name != "ShiftTime") continue;
                        // Only the time of day matters, so start and end are built on one fixed
                        // date; a ShiftTime without HourStart or HourEnd keeps midnight for the
                        // missing one.
                        DateTime timeStart = new DateTime(2022, 6, 20);
                        DateTime timeEnd = new DateTime(2022, 6, 20);
                        for (short i = 0; nodeShiftTime != null && i < nodeShiftTime.Attributes.Count; i++)
                        {
                            if (nodeShiftTime.Attributes[i].Name == "HourStart" || nodeShiftTime.Attributes[i].Name == "HourEnd")
                            {
                                // Times are written as hour.minute, so "6.45" splits into 6 and 45
                                // and gives 06:45. A value without exactly one dot is ignored. An
                                // hour above 23 or a minute above 59 makes the DateTime
                                // constructor throw.
                                string[] arHour = nodeShiftTime.Attributes[i].Value.Split(new Char[] { '.' });
                                if (arHour.Length == 2)
                                {
                                    if (nodeShiftTime.Attributes[i].Name == "HourStart")
                                        timeStart = new DateTime(2022, 6, 20, Convert.ToInt32(arHour[0]), Convert.ToInt32(arHour[1]), 0);
                                    else
                                        timeEnd = new DateTime(2022, 6, 20, Convert.ToInt32(arHour[0]), Convert.ToInt32(arHour[1]), 0);
                                }
                            }
                        }
                        // Start and end are stored as written, so a shift crossing midnight, such
                        // as 22.00 to 6.00, is kept with an end earlier than its start.
                        arTimes.Add(new KeyValuePair<DateTime, DateTime>(timeStart, timeEnd));
                    }

                    m_mapShiftToHours.Add(nShiftNum, arTimes);
                }

                // Each WeekDay child maps a day name to a shift number, with Name defaulting to
                // empty and Shift to -1. All WeekDays elements feed one map, so a repeated name
                // makes Add throw.
                nodeList = m_docConfig.GetElementsByTagName("WeekDays");
                for (short e = 0; e < nodeList.Count; e++)
                {
                    node = nodeList.Item(e);
                    for (short h = 0; node != null && h < node.ChildNodes.Count; h++)
                    {
                        XmlNode nodeShiftTime = node.ChildNodes.Item(h);
                        if (nodeShiftTime == null || nodeShiftTime.Attributes.Count == 0) continue;
                        if (nodeShiftTime.Name != "WeekDay") continue;
                        Int16 nShiftWeekDay = -1;
                        string sWeekDayName = "";
                        for (short i = 0; nodeShiftTime != null && i < nodeShiftTime.Attributes.Count; i++)
                        {
                            if (nodeShiftTime.Attributes[i].Name == "Shift")
                                nShiftWeekDay = Convert.ToInt16(nodeShiftTime.Attributes[i].Value);
                            else if (nodeShiftTime.Attributes[i].Name == "Name")
                                sWeekDayName = nodeShiftTime.Attributes[i].Value;
                        }
                        m_mapWeekDayToShift.Add(sWeekDayName, nShiftWeekDay);
                    }
                }

                // The tag name is matched exactly as Caldendar. Each Day child maps its Date text,
                // used as a plain string key, to a shift number, and a repeated date makes Add
                // throw.
                nodeList = m_docConfig.GetElementsByTagName("Caldendar");
                for (short e = 0; e < nodeList.Count; e++)
                {
                    node = nodeList.Item(e);
                    for (short h = 0; node != null && h < node.ChildNodes.Count; h++)
                    {
                        XmlNode nodeShiftTime = node.ChildNodes.Item(h);
                        if (nodeShiftTime == null || nodeShiftTime.Attributes.Count == 0) continue;
                        if (nodeShiftTime.Name != "Day") continue;
                        Int16 nShiftWeekDay = -1;
                        string sCalendarDayName = "";
                        for (short i = 0; nodeShiftTime != null && i < nodeShiftTime.Attributes.Count; i++)
                        {
                            if (nodeShiftTime.Attributes[i].Name == "Shift")
                                nShiftWeekDay = Convert.ToInt16(nodeShiftTime.Attributes[i].Value);
                            else if (nodeShiftTime.Attributes[i].Name == "Date")
                                sCalendarDayName = nodeShiftTime.Attributes[i].Value;
                        }
                        m_mapCalendarDayToShift.Add(sCalendarDayName, nShiftWeekDay);
                    }
                }

                // Watt Meter Config
                nodeList = m_docConfig.GetElementsByTagName("ConfigWattMeter");
                node = null;
                // Wattmeter settings are read only when there is exactly one ConfigWattMeter
                // element; otherwise the link type stays UNDEFINED and the field defaults remain.
                if (nodeList.Count == 1)
                {
                    node = nodeList.Item(0);
                    for (short f = 0; node != null && f < node.Attributes.Count; f++)
                    {
                        // ComType selects TCP/IP, RTU or SIM; any other value leaves the type as
                        // it was.
                        if (nodeList.Item(0).Attributes[f].Name == "ComType")
                        {
                            if (nodeList.Item(0).Attributes[f].Value == "TCP/IP")
                                m_modbusTypeWattMeter = Modbus.ModbusType.TCPIP;
                            else if (nodeList.Item(0).Attributes[f].Value == "RTU")
                                m_modbusTypeWattMeter = Modbus.ModbusType.RTU;
                            else if (nodeList.Item(0).Attributes[f].Value == "SIM")
                                m_modbusTypeWattMeter = Modbus.ModbusType.SIM;
                        }
                        else if (nodeList.Item(0).Attributes[f].Name == "Port")
                            m_sPortRTUWattMeter = nodeList.Item(0).Attributes[f].Value;
                        else if (nodeList.Item(0).Attributes[f].Name == "Baudrate")
                            m_sSpeedRTUWattMeter = nodeList.Item(0).Attributes[f].Value;
                        else if (nodeList.Item(0).Attributes[f].Name == "Parity")
                            m_sParityRTUWattMeter = nodeList.Item(0).Attributes[f].Value;
                        else if (nodeList.Item(0).Attributes[f].Name == "HostAddress")
                        {
                            m_sHostWattMeter = nodeList.Item(0).Attributes[f].Value;
                            // A host address or port implies TCP/IP only while no type is set yet,
                            // so attribute order matters. ComType="RTU" written after HostAddress
                            // still wins, while HostAddress written after ComType="RTU" changes
                            // nothing.
                            if (m_modbusTypeWattMeter == Modbus.ModbusType.UNDEFINED)
                                m_modbusTypeWattMeter = Modbus.ModbusType.TCPIP;
                        }
                        else if (nodeList.Item(0).Attributes[f].Name == "HostPort")
                        {
                            m_sHostPortWattMeter = nodeList.Item(0).Attributes[f].Value;
                            if (m_modbusTypeWattMeter == Modbus.ModbusType.UNDEFINED)
                                m_modbusTypeWattMeter = Modbus.ModbusType.TCPIP;
                        }
                        else if (node.Attributes[f].Name == "OffsetAddress")
                            m_nOffsetAddressWattMeter = Convert.ToUInt16(node.Attributes[f].Value);
                        else if (nodeList.Item(0).Attributes[f].Name == "Address")
                            m_sModbusAddressWattMeter = nodeList.Item(0).Attributes[f].Value;
                        else if (nodeList.Item(0).Attributes[f].Name == "PercentTolleranceV")
                            m_dTollerencePercentV = Convert.ToDouble(nodeList.Item(0).Attributes[f].Value);
                        else if (nodeList.Item(0).Attributes[f].Name == "PercentTolleranceA")
                            m_dTollerencePercentI = Convert.ToDouble(nodeList.Item(0).Attributes[f].Value);
                        else if (nodeList.Item(0).Attributes[f].Name == "TestTimeRampUpTenthSeconds")
                            m_nTimeRamp = (short)Math.Max(0, Math.Min(30, Convert.ToInt32(nodeList.Item(0).Attributes[f].Value)));
                        else if (nodeList.Item(0).Attributes[f].Name == "TestTimeStableTenthSeconds")
                            m_nTimeStable = (short)Math.Max(0, Math.Min(30, Convert.ToInt32(nodeList.Item(0).Attributes[f].Value)));
                        else if (nodeList.Item(0).Attributes[f].Name == "TestTimeExtraTenthSeconds")
                            m_nTimeExtra = (short)Math.Max(0, Math.Min(300, Convert.ToInt32(nodeList.Item(0).Attributes[f].Value)));
                        }
                    // Without a usable ComType, and without HostAddress or HostPort, the wattmeter
                    // link defaults to RTU.
                    if (m_modbusTypeWattMeter == Modbus.ModbusType.UNDEFINED)
                        m_modbusTypeWattMeter = Modbus.ModbusType.RTU;

                }
            }

            return true;
        }
        /// <summary>
        /// Re-reads only the USB section of the loaded document and does nothing before LoadDoc has
        /// loaded one. On a USB station it also empties the register list and maps that LoadDoc
        /// filled, and does not read them again.
        /// </summary>
        public void UpdateConfig()
        {
            if (m_docConfig == null) return;
            ParseConfigUSB(m_docConfig);
        }
        /// <summary>
        /// Applies only on a USB station; otherwise it returns false and changes nothing. On USB it
        /// first empties the register list and maps, then returns false if no document is given.
        /// Otherwise it keeps the document, reads the single ConfigUSB element into the base-class
        /// serial settings and starts the board link.
        /// </summary>
        public bool ParseConfigUSB(XmlDocument docConfig)
        {
            if (m_nTypeComQC != TYPE_COM_QC.USB) return false;
            m_arRegToSave = new List<ushort>();
            m_mapRegisterToDesc = new Dictionary<ushort, string>();
            m_mapRegisterToType = new Dictionary<ushort, ushort>();
            if (docConfig == null) return false;
            m_docConfig = docConfig;

            XmlNodeList nodeList = m_docConfig.GetElementsByTagName("ConfigUSB");
            XmlNode node = null;
            // With no ConfigUSB element, or several, no link is started, yet true is still
            // returned.
            if (nodeList.Count == 1)
            {
                // Modbus object
                m_modbusType = Modbus.ModbusType.RTU;
                node = nodeList.Item(0);
                for (short e = 0; node != null && e < node.Attributes.Count; e++)
                {
                    if (nodeList.Item(0).Attributes[e].Name == "Port")
                        m_sPortRTU = nodeList.Item(0).Attributes[e].Value;
                    else if (nodeList.Item(0).Attributes[e].Name == "Baudrate")
                        m_sSpeedRTU = nodeList.Item(0).Attributes[e].Value;
                    else if (nodeList.Item(0).Attributes[e].Name == "Parity")
                        m_sParityRTU = nodeList.Item(0).Attributes[e].Value;
                    else if (nodeList.Item(0).Attributes[e].Name == "StopBits")
                        m_sStopBits = nodeList.Item(0).Attributes[e].Value;
                    else if (nodeList.Item(0).Attributes[e].Name == "Address")
                        m_sModbusAddress = nodeList.Item(0).Attributes[e].Value;
                }

                // StartComCB is called only after every ConfigUSB attribute has been read, so it
                // sees the values just set.
                StartComCB(true);
            }
            return true;
        }

        public DataTable ParamOperators()
        {
            return m_dataOperators;
        }
        /// <summary>
        /// Looks up the row for the board CID, fills m_zalleTo with the file paths and versions
        /// from it, copies the files into the application folder and points m_zalleTo at those
        /// local copies.
        /// </summary>
        public short GetVersionInfo()
        {
            foreach (DataRow lineData in m_dataVS.Rows)
            {
                // The CID is compared as text, so a cell holding "12" matches CID 12 but "012"
                // does not.
                if (lineData[0].ToString() == string.Format("{0}", m_nCIDFromBoard))
                {
                    // Each doubled backslash in the cell is turned into one before the path is
                    // used.
                    m_zalleTo.FILE_APP = lineData[1].ToString().Replace("\\\\", "\\");
                    m_zalleTo.FILE_EEPROM = lineData[2].ToString().Replace("\\\\", "\\");
                    m_zalleTo.LAST_VERSION = lineData[3].ToString();
                    m_zalleTo.VH_MIN = lineData[5].ToString();
                    // The file name is the text after the last backslash: every backslash becomes
                    // a separator and the last piece is kept. Split always yields at least one
                    // piece, so names[names.Length - 1] exists.
                    string[] names = m_zalleTo.FILE_APP.Replace("\\", ";").Split(new Char[] { ';' });
                    if (names.Length != 0)
                    {
                        string sPath = string.Format("{0}\\{1}", m_sDirApp, names[names.Length - 1]);
                        // The application file is copied, overwriting any local copy, when that
                        // copy is missing or whenever the board type is TYPE_WS or TYPE_HMI. Only
                        // other board types that already have a local copy reuse it.
                        if (!(File.Exists(sPath) && GetTypeCB() != TYPE_CB.TYPE_WS) || GetTypeCB() == TYPE_CB.TYPE_HMI
                            )
                            File.Copy(m_zalleTo.FILE_APP, sPath, true);
                        m_zalleTo.FILE_APP = sPath;
                        m_zalleTo.FILE_APP_NAME = names[names.Length - 1];
                    }
                    // The EEPROM file is optional: an empty name leaves FILE_EEPROM as read from
                    // the sheet, and an existing local copy is never overwritten.
                    names = m_zalleTo.FILE_EEPROM.Replace("\\", ";").Split(new Char[] { ';' });
                    if (names.Length != 0)
                    {
                        m_zalleTo.FILE_EEPROM_NAME = names[names.Length - 1];
                        if (names[names.Length - 1].Trim() != "")
                        {
                            string sPath = string.Format("{0}\\{1}", m_sDirApp, names[names.Length - 1]);
                            if (!File.Exists(sPath))
                                File.Copy(m_zalleTo.FILE_EEPROM, sPath);
                            m_zalleTo.FILE_EEPROM = sPath;
                        }
                    }
                    // Waits up to 25 times 200 ms, about five seconds, for the copied files to be
                    // visible; the EEPROM file is waited for only when it has a name.
                    short nWaitForFile = 0;
                    while ((!File.Exists(m_zalleTo.FILE_APP) || (m_zalleTo.FILE_EEPROM_NAME != "" && !File.Exists(m_zalleTo.FILE_EEPROM)))
                        && nWaitForFile++ < 25)
                    {
                        Thread.Sleep(200);
                    }
                    // The files are checked before the counter, so files that show up during the
                    // last wait still count; the counter is post-incremented, so it ends at 26 on
                    // timeout. 2 tells the caller the files never showed up, while 1 means the row
                    // was found and 0 means no row matches the board CID.
                    if (nWaitForFile > 25)
                    {
                        return 2;
                    }
                    // HMI Version to check later
                    if (TestHMI() && Q_HMI > 0)
                    {
                        // Touch-panel results are cleared before the search, so a folder without a
                        // matching file leaves them empty and the index at -1.
                        m_sTACtouchVS = "";
                        m_sTACtouchVB = "";
                        m_nTACtouchVHIndex = -1;
                        // The folder comes from the column named Folder VS TACtouch in the same
                        // row, and only its *.pfc files are considered.
                        string sFolderZalleTotouch = lineData[m_dataVS.Columns["Folder VS TACtouch"].Ordinal].ToString().Replace("\\\\", "\\");
                        int nNumVSHigher = 0;
                        string extension = "*.pfc";
                        DirectoryInfo d = new DirectoryInfo(sFolderZalleTotouch);
                        FileInfo[] files = d.GetFiles(extension);
                        foreach (var file in files)
                        {
                            string s = file.Name;
                            string sVSFile = "";
                            string sVBFile = "";
                            string sVHFile = "";
                            // The name is cut at its last dot and split on underscores. A piece
                            // starting with S0 or C0 gives the S or C version without its letter,
                            // and one starting with H gives the HMI version with its dots removed.
                            // S012_C034_H12.3.pfc gives "012", "034" and "123".
                            if (file.Name.IndexOf('.') >= 0)
                                s = file.Name.Substring(0, file.Name.LastIndexOf('.')).Trim();
                            string[] arVerHmi = s.Split(new Char[] { '_' });
                            foreach (string sVerPart in arVerHmi)
                            {
                                if (sVerPart.IndexOf("S0") == 0)
                                    sVSFile = sVerPart.Substring(1);
                                else if (sVerPart.IndexOf("C0") == 0)
                                    sVBFile = sVerPart.Substring(1);
                                else if (sVerPart.IndexOf("H") == 0)
                                    sVHFile = sVerPart.Substring(1).Replace(".", "");
                            }
                                // The S and C parts are joined with a dot and passed with this
                                // coefficient list to ZalleTo.GetNumVS, whose returned number is
                                // what the files are compared by.
                                List<short> arCoeficient = new List<short>();
                                arCoeficient.Add(1000);
                                arCoeficient.Add(100);
                                arCoeficient.Add(100);
                                arCoeficient.Add(100);
                                arCoeficient.Add(100);
                                int nNumVS = ZalleTo.ZalleTo.GetNumVS(sVSFile + "." + sVBFile, arCoeficient);
                                // Only files whose H part starts with the two digits of m_nQ_HMI
                                // compete; among those the highest combined S.C number wins. A
                                // file with no H part, or one shorter than two characters, is
                                // skipped.
                                if (nNumVSHigher < nNumVS && sVHFile.Length >= 2 && sVHFile.Substring(0, 2) == string.Format("{0}", m_nQ_HMI))
                                {
                                    // A file wins only when its number is strictly higher than the
                                    // best so far, which starts at 0, so ties keep the file found
                                    // first and a number of 0 or less never wins.
                                    nNumVSHigher = nNumVS;
                                    m_sTACtouchVS = sVSFile;
                                    m_sTACtouchVB = sVBFile;
                                    // The index changes only when the new winner's H part matches
                                    // an entry in m_arTACtouchVH; otherwise the index from an
                                    // earlier winner, or -1, stays.
                                    for (short f = 0; f < m_arTACtouchVH.Count; f++)
                                    {
                                        if (sVHFile.Substring(0,2) == m_arTACtouchVH[f].Replace(".", ""))
                                        {
                                            m_nTACtouchVHIndex = f;
                                            break;
                                        }
                                    }
                                }
                        }
                    }
                    // Returns 1 for the first matching row; later rows with the same CID are never
                    // read.
                    return 1;

                }
            }
            // This result also comes back when m_dataVS has no rows at all.
            return 0;
        }

    }
}
