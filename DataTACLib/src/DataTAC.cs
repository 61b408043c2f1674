/*
 * Drives one control board through a register cache. Every getter goes through
 * GetRegisterValueReceived. That method answers from the link's received values, or from an
 * in-memory register image in simulation, and on a miss records the register as wanted so the
 * round-robin poll in GetNextGroupRegToRead fetches it. Polling is a chain:
 * ReadRegistersAsynchronous sends one group, ReadDoneEvent clears that group's timeout stamps and
 * starts the next read, and CheckReadModbusTimeout re-reads stale registers up to three times.
 * Writes either go out at once through WriteValueToCB, or are queued, deduplicated, confirmed and
 * retried through WriteValueToControlBoard, WriteRegistersAsynchronous, WriteDoneEvent and
 * CheckWriteModbusTimeout, which share the per-register time, value and retry maps. The expected
 * order is ParseConfig or LoadConfig to build the link, then StartComCB, then
 * HasValidGeneralDataFromBoardAsynchronous until it returns true, and FactoryResetDone set to DONE
 * before polling can start.
 */
using ModbusLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xml;

namespace DataTACLib
{
    /// <summary>
    /// Facade over one control board: register reads and writes go to a Modbus link, or to an
    /// in-memory register map in simulation mode. Values are cached per register and looked up by
    /// register number.
    /// </summary>
    public class DataTAC
    {
        #region Members

        // constants
        public static double EXP_ERROR_CODE = (double)(1 << 16) * (double)(1 << 16) - 1;

        // enumerators
        public enum CONTROLED_BY
        {
            /// <summary>
            /// Values start at 1 and run to 11. GetControlType rejects anything outside 1..11
            /// before casting.
            /// </summary>
            ERROR = 1,
            /// <summary>
            /// Implicit values continue from ERROR = 1, so FIREALARM is 2, VIEWER 3 and so on up to
            /// KNX at 11. GetControlType casts register 40087 straight into this enum, so inserting
            /// or reordering members changes how every board value is read.
            /// </summary>
            FIREALARM,
            VIEWER,
            CBR,
            VIEWSCHED,
            MBSCHED,
            MB40201,
            BYPASS,
            BOOST,
            MB40204,
            KNX
        };
        /// <summary>
        /// Kept in m_bFactoryResetDone and exposed through FactoryResetDone. ResetReadingInfo moves
        /// it to DOING; DONE is set by the owner through the public FactoryResetDone setter, and
        /// polling stays stopped until that happens.
        /// </summary>
        public enum FACTORY_RESET
        {
            NOT_DONE = 0,
            DOING,
            DONE
        };
        /// <summary>
        /// Written to and read from register 40420 as its plain number with no range check, so EN
        /// is 0 through ES at 10. The member order must stay fixed or the board and this class
        /// disagree on the language.
        /// </summary>
        public enum LANGUAGE_CB
        {
            EN = 0,
            FR,
            DE,
            NL,
            SW,
            DK,
            NO,
            PO,
            HU,
            IT,
            ES
        };
        /// <summary>
        /// Cast directly from registers 40108, 40426 and each schedule slot's working-mode word,
        /// and written back as the plain integer. A board value outside the listed members still
        /// casts without error, so callers should not assume a named member.
        /// </summary>
        public enum OPERATING_MODE
        {
            /// <summary>
            /// -1 is kept for "not read"; the board's values start at OFF = 0.
            /// </summary>
            UNDEFINED = -1,
            OFF,
            CA,
            LS,
            CPf,
            CPs,
            CAs,
            /// <summary>
            /// TQ is 6. In simulation AdaptSimPar turns a set mode of 1 into 6 when register 40608
            /// is 1, and turns 6 back into 1 when 40608 is 0, so both readings share one register.
            /// </summary>
            TQ,
            InitPa
        };
        /// <summary>
        /// Used as a block index of four registers starting at 41800: BYPASS (0) uses 41800..41803,
        /// HEATING (1) uses 41804..41807 and COOLING (2) uses 41808..41811. Together these fill the
        /// 12-register 41800 poll group.
        /// </summary>
        public enum SEASON_FEATURE
        {
            UNDEFINED = -1,
            BYPASS,
            HEATING,
            COOLING
        };
        /// <summary>
        /// Written as its integer value to register 43220 + sensor index by
        /// AQ_ConfigureSerialSensor, so LS_F1 goes out as 0 and EXTERNAL as 9; changing the order
        /// changes what the board receives.
        /// </summary>
        public enum TYPE_AQ_CONTROL
        {
            UNDEFINED = -1,
            LS_F1,
            LS_F3,
            BOOST,
            FINE_DUST,
            OUT,
            SUPPLY,
            EXTRACT,
            EXHAUST,
            INTERNAL,
            EXTERNAL
        };
        /// <summary>
        /// Unlike the other AQ enums this one starts at UNDEFINED = 0, so a measurement register
        /// holding 0 reads back as UNDEFINED. Values go to 43230 + index and GetMeasurementSensorAQ
        /// casts them back without a range check.
        /// </summary>
        public enum TYPE_AQ_MEASURE
        {
            UNDEFINED,
            CO2,
            T,
            VOC,
            RH,
            FINE_DUST
        };
        /// <summary>
        /// NOT_PRESENT (0) is also what GetTypeSensorAQ reports when the index is 10 or more, or
        /// when register 43210 + index has not arrived yet.
        /// </summary>
        public enum TYPE_AQ_SENSOR
        {
            NOT_PRESENT,
            O_10V,
            MODBUS_INPUT,
            MODBUS_HOLDING,
            I2C_CO2,
            I2C_RH
        };
        /// <summary>
        /// GetTypeCB maps board IDs only onto UNDEFINED, the four TAC5_ members, TAC6 and TAC7. The
        /// remaining members are never produced by that method.
        /// </summary>
        public enum TYPE_CB
        {
            UNDEFINED,
            TAC5_DR,
            TAC5_DM,
            TAC5_DG,
            TAC5_DT,
            TAC6,
            TAC7,
            CA,
            NEXT,
            VENICE,
            VENICE_BIG,
            TYPE_WS,
            TYPE_HMI
        };
        public enum TYPE_SENSOR
        {
            CO2,
            RH,
            VOC,
            dPa
        };
        /// <summary>
        /// GetModbusComError maps these members, in declaration order, onto registers 40112 through
        /// 40116, one register per sensor.
        /// </summary>
        public enum TYPE_SENSOR_MODBUS
        {
            AF,
            CP1,
            CP2,
            CA1,
            CA2
        };
        /// <summary>
        /// GetComfortMode picks one of these values from registers 40098, 40168 and 40084. OFF is
        /// also its answer while any of the three registers is still missing.
        /// </summary>
        public enum VALUE_COMFORT
        {
            OFF,
            HEATING,
            COOLING,
            FREECOOLING,
            FREE_COOLING
        };
        /// <summary>
        /// Selects the divisor returned by GetMeasuredUnitFactorConversion. NONE and members with
        /// no branch there, for example HOUR or RPM, get a divisor of 1, so their raw register
        /// values are shown unchanged.
        /// </summary>
        public enum VALUE_TYPE
        {
            NONE = 0,
            AIRFLOW,
            FAN_SETPOINT_SUP, // can be in voltage or %
            FAN_SETPOINT_EXH,
            PRESSURE,
            PRESSURE_CP,
            TEMPERATURE,
            PERCENT,
            VOLT,
            HOUR,
            MINUTE,
            SECOND,
            YEAR,
            MONTH,
            DAY,
            DAY_FROM_HOURS,
            RPM,
            TENTH_RPM,
            REAL,
            PRESSURE_PREALARM
        };

        /// <summary>
        /// Reads are blocked until this is DONE; ResetReadingInfo sets it back to DOING.
        /// </summary>
        protected FACTORY_RESET m_bFactoryResetDone = FACTORY_RESET.NOT_DONE;
        /// <summary>
        /// The configuration currently in use. ParseConfig keeps whatever document it was handed,
        /// and LoadDoc replaces it with a freshly loaded file before parsing.
        /// </summary>
        protected XmlDocument m_docConfig = null;
        /// <summary>
        /// Backing field of RX, set from register 40027 by GetInfoFeedback. GetOutKWin uses it to
        /// choose register 40196 over 40186.
        /// </summary>
        protected bool m_bRX = false;
        /// <summary>
        /// Backing field of BW, set from register 40026 by GetInfoFeedback. When true, GetFlowUnit
        /// also checks register 40031 before it falls back to 40585.
        /// </summary>
        protected bool m_bBW = false;
        /// <summary>
        /// Null until ParseConfig builds a link for a non-SIM transport or StartComCB is called.
        /// Most callers test for null first. ReadAlarmsInfo, QuerryAlarmsLogged and input-register
        /// reads in GetRegisterValue use it directly, so they need a live link.
        /// </summary>
        public Modbus m_modbus = null;
        /// <summary>
        /// Transport chosen by ParseConfig. It is not reset between parses, so a later
        /// configuration with no ComType, HostAddress or HostPort attribute keeps the previous
        /// transport instead of falling back to RTU.
        /// </summary>
        protected Modbus.ModbusType m_modbusType;

        /// <summary>
        /// Snapshot of registers 45000..45489 taken by QuerryAlarmsLogged. The GetAlarmLogged
        /// methods read their records from it and return false while it is null.
        /// </summary>
        protected Dictionary<int, int> m_mapQuerryAlarmsLogged = null;

        // attributes
        protected List<ushort> m_arRegToSave = null;
        /// <summary>
        /// Parallel with m_arRegToSaveEnd: entry i describes one inclusive run from
        /// m_arRegToSaveStart[i] to m_arRegToSaveEnd[i]. BuildRegistersListToSave rebuilds both
        /// lists each time SaveRegisters runs.
        /// </summary>
        protected List<ushort> m_arRegToSaveStart = null;
        protected List<ushort> m_arRegToSaveEnd = null;
        /// <summary>
        /// Description per saved register, taken from the Desc attributes. SaveRegisters looks up
        /// every register it writes here; a missing entry throws inside its try block, which ends
        /// the dump with false.
        /// </summary>
        protected Dictionary<ushort, string> m_mapRegisterToDesc = null;
        /// <summary>
        /// The value 1 marks a register as the low word of a 32-bit pair (register, register + 1).
        /// It is used when dumps are built and saved.
        /// </summary>
        protected Dictionary<ushort, ushort> m_mapRegisterToType = null; // 0=no type, 1=32 bits
        /// <summary>
        /// CodeBase is a URI rather than a plain path, so the directory string can begin with a
        /// "file:" prefix. The constructor strips it before any file under the application folder
        /// is opened.
        /// </summary>
        protected string m_sDirApp = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        public bool MODBUS_MASTER
        {
            // Reports master while no link exists, so the reads before StartComCB use the master
            // path.
            get { return m_modbus == null || m_modbus.MODBUS_MASTER; }
            set { if (m_modbus != null) { m_modbus.MODBUS_MASTER = value; } }
        }

        /// <summary>
        /// Slave mode only: register numbers staged for the master, kept index-aligned with
        /// m_arRegsValWriteToMaster. ReadModbusRegisters hands both lists to BuildTableSlave and
        /// then empties them.
        /// </summary>
        private List<ushort> m_arRegsNumWriteToMaster = new List<ushort>();
        private List<ushort> m_arRegsValWriteToMaster = new List<ushort>();
        private Dictionary<int, int> m_mapRegistersAskedToMaster = new Dictionary<int, int>();
        /// <summary>
        /// One-shot 2-second timer armed by each slave-mode read. Its own tick or a master write
        /// error turns it off again.
        /// </summary>
        private DispatcherTimer m_timerWaitMaster = new DispatcherTimer();
        /// <summary>
        /// REC type sent by SetRecTypeCB when the caller gives no explicit type, and compared by
        /// GetRecTypeFeedback; -1 means none has been set.
        /// </summary>
        protected int m_nRecCID_PS = -1;
        /// <summary>
        /// Connection defaults, kept as strings. ParseConfig overwrites each one from the matching
        /// attribute of the single &lt;Config&gt; element, and the numeric ones are converted with
        /// Convert.ToInt32 where they are used.
        /// </summary>
        public string m_sPortRTU = "COM1";
        public string m_sPortRTU_SAT = "COM1";
        public string m_sSpeedRTU = "9600";
        public string m_sParityRTU = "NONE";
        public string m_sStopBits = "1";
        public string m_sHost = "192.168.0.2";
        public string m_sHostPort = "502";
        /// <summary>
        /// Slave address as text. Nearly every register access converts it with Convert.ToInt32, so
        /// a non-numeric value throws FormatException at the point of use, not when it is parsed.
        /// </summary>
        public string m_sModbusAddress = "1";
        /// <summary>
        /// Serial-number file name handed to LookForVH in IsValidVH. It starts empty.
        /// </summary>
        protected string m_sFileSN = "";
        /// <summary>
        /// Board ID from register 40003; -1 means not yet identified. It gates
        /// ReadRegistersAsynchronous, decides GetTypeCB and names the simulation parameter folder
        /// used by ReloadSimParDef and FindRecTypeFromSimPar.
        /// </summary>
        protected short m_nCIDFromBoard = -1;
        /// <summary>
        /// Holds the version, boot version, serial words and hardware version copied from the
        /// board. A full Reset replaces it with a new instance, which drops every field at once.
        /// </summary>
        public ZalleTo.ZalleTo m_zalleTo = new ZalleTo.ZalleTo();

        /// <summary>
        /// Per-register time a read was sent. CheckReadModbusTimeout retries any entry older than 1
        /// s, and ReadDoneEvent clears it.
        /// </summary>
        protected Dictionary<ushort, DateTime> m_mapRegisterToTimeRead = new Dictionary<ushort, DateTime>();
        /// <summary>
        /// Time each queued write was first handed to the link. CheckWriteModbusTimeout refreshes
        /// it on every resend and removes it when the register gives up.
        /// </summary>
        protected Dictionary<ushort, DateTime> m_mapRegisterToTimeWrite = new Dictionary<ushort, DateTime>();
        /// <summary>
        /// Value currently being written, per register. WriteDoneEvent moves it to ...WriteLast; a
        /// timeout that gives up drops it.
        /// </summary>
        protected Dictionary<ushort, int> m_mapRegisterToValueWrite = new Dictionary<ushort, int>();
        /// <summary>
        /// Value of the last write that WriteDoneEvent confirmed for each register.
        /// CheckWriteModbusTimeout drops it when a register gives up.
        /// </summary>
        protected Dictionary<ushort, int> m_mapRegisterToValueWriteLast = new Dictionary<ushort, int>();
        /// <summary>
        /// Read retries per register, counted by CheckReadModbusTimeout. ReadDoneEvent removes the
        /// count, as does a fresh stamp taken in ReadModbusRegisters.
        /// </summary>
        protected Dictionary<ushort, short> m_mapRegisterToRetryRead = new Dictionary<ushort, short>();
        /// <summary>
        /// Write retries per register, counted by CheckWriteModbusTimeout. WriteDoneEvent removes
        /// the count on confirmation, and the timeout check removes it on give-up.
        /// </summary>
        protected Dictionary<ushort, short> m_mapRegisterToRetryWrite = new Dictionary<ushort, short>();
        /// <summary>
        /// Pending writes. This list and m_arValuesToWrite are parallel and must always be added to
        /// and removed from together at the same index.
        /// </summary>
        protected List<ushort> m_arRegistersToWrite = new List<ushort>();
        /// <summary>
        /// Values for m_arRegistersToWrite. A 32-bit value has already been split into a low word
        /// and a high word by WriteValueToControlBoard, so each entry fits one register.
        /// </summary>
        protected List<int> m_arValuesToWrite = new List<int>();
        /// <summary>
        /// Backing field of CanRead. When false, ReadRegistersAsynchronous returns at once, which
        /// also stops the poll chain that ReadDoneEvent keeps going.
        /// </summary>
        private bool m_bCanRead = true;
        /// <summary>
        /// Slot number of the next group GetNextGroupRegToRead looks at. ResetReadingInfo,
        /// ResetTimeout and EndCom set it back to 0.
        /// </summary>
        protected short m_nIndexGroupToRead = 0;
        /// <summary>
        /// Read-all flags for each group family, set by ReadAllGroups or the ReadGroupXX methods.
        /// Each flag except GE is cleared when the last group of its family is selected, so one
        /// cycle reads that family once. GE stays set until ResetGroupToRead or ReadGroupGE(false).
        /// </summary>
        private bool m_bReadGroupST = false;
        private bool m_bReadGroupGE = false;
        private bool m_bReadGroupIO = false;
        private bool m_bReadGroupCL = false;
        private bool m_bReadGroupBS = false;
        private bool m_bReadGroupAS = false;
        private bool m_bReadGroupTS = false;
        /// <summary>
        /// Schedule slot and day chosen by ReadGroupTS. A value of -1 in either asks for the whole
        /// schedule; both &gt;= 0 ask for one 10-register slot.
        /// </summary>
        private short m_nReadIndexTS = -1;
        private short m_nReadIndexDay = -1;
        private bool m_bReadGroupSL = false;
        private bool m_bReadGroupSM = false;
        private bool m_bReadGroupPS = false;
        private bool m_bReadGroupAP = false;

        // data for sim only
        private bool m_bSimMode = true;
        /// <summary>
        /// Maximum airflow from register 40101, stored by GetInfoFeedback. In simulation
        /// GetMeasuredUnitFactorConversion divides it by 100 to scale percent values, e.g. 500
        /// gives a divisor of 5.
        /// </summary>
        private short m_nMaxAirflow = -1;
        /// <summary>
        /// Simulation register image: register -&gt; raw 16-bit word. A 32-bit value takes two
        /// entries, nReg (low) and nReg + 1 (high).
        /// </summary>
        private Dictionary<ushort, ushort> m_mapRegisterToValueSim = new Dictionary<ushort, ushort>();
        /// <summary>
        /// Marks the low register of each 32-bit pair in the simulation image. GetSimValue combines
        /// two words only for registers flagged here; every other register is read as a single
        /// word.
        /// </summary>
        private Dictionary<ushort, bool> m_mapRegisterToValueSim32 = new Dictionary<ushort, bool>();

        /// <summary>
        /// Every register a caller has asked for. CheckGroupToRead uses it to poll only groups that
        /// contain a wanted register.
        /// </summary>
        protected Dictionary<ushort, ushort> m_mapRegistersReadRequested = new Dictionary<ushort, ushort>();
        /// <summary>
        /// Named values or sub-expressions. ComputeExpression resolves '#name' against this map
        /// before it tries the name as a register number.
        /// </summary>
        protected Dictionary<string, string> m_mapInternalParameters = new Dictionary<string, string>();
        /// <summary>
        /// Created on first use by SetInternalValue with auto-reset. It holds the non-zero
        /// auto-reset values until they are removed or cleared.
        /// </summary>
        protected Dictionary<string, string> m_mapInternalParametersAutoReset = null;

        #endregion

        #region Constructors
        public DataTAC()
        {
            // Strips "file:" and, when present, the separator after it. For example "file:\C:\app"
            // loses six characters and becomes "C:\app"; a path without the prefix is left as it
            // is.
            if (m_sDirApp.IndexOf("file:\\") == 0 || m_sDirApp.IndexOf("file:/") == 0)
            {
                m_sDirApp = m_sDirApp.Remove(0, 5 + (m_sDirApp[5] == '\\' ? 1 : 0));
            }
            // Has no effect here because m_modbus is still null; the getter already reports master
            // in that case.
            MODBUS_MASTER = true;

            // The tick handler only disables the timer, so the timer works as a 2-second one-shot
            // after each slave read.
            m_timerWaitMaster.Tick += new EventHandler(timerWaitMaster_Tick);
            // TimeSpan ticks are 100 ns, so 20,000,000 ticks = 2 s.
            m_timerWaitMaster.Interval = new TimeSpan(20 * 1000 * 1000);

            // Sets the identity fields to -1 and creates a fresh m_zalleTo. Reset is virtual, so
            // an override in a derived class runs here, before that class's own constructor body.
            Reset(false);
        }
        #endregion

        #region Public
        public void ReadAlarmsInfo()
        {
            // Asks the link to read this register ahead of its normal poll order.
            m_modbus.REGISTER_PRIOR = 40340;
        }

        public void EnableBootloaderUSB()
        {
            // Sent through WriteValueToCB, so it goes out at once as master, is staged for the
            // master in slave mode, or lands in the simulation image. The write queue and its
            // retries are not used.
            WriteValueToCB(31430, 48501, false);
        }

        /// <summary>
        /// Each setting of sensor nIndex sits at its own register base + nIndex (bases 43210,
        /// 43220, ...), so nIndex is expected in 0..9. The scale factor is stored as hundredths,
        /// e.g. 1.5 -&gt; 150.
        /// </summary>
        public bool AQ_ConfigureSerialSensor(TYPE_AQ_SENSOR typeSensor, TYPE_AQ_CONTROL typeControl, TYPE_AQ_MEASURE typeMeasure, float fScaleFactor, ushort nBus, int nOutMin, int nOutMax, short nIndex)
        {
            // Seven immediate writes through WriteValueToCB, in this order. Nothing here waits for
            // or checks the board's answer, so the true result only means the writes were issued.
            WriteValueToCB((int)typeSensor, (ushort)(43210 + nIndex), false);
            WriteValueToCB((int)typeControl, (ushort)(43220 + nIndex), false);
            WriteValueToCB((int)typeMeasure, (ushort)(43230 + nIndex), false);
            // The cast truncates toward zero, e.g. a factor of 1.234 is sent as 123 hundredths.
            WriteValueToCB((int)(fScaleFactor * 100), (ushort)(43370 + nIndex), false);
            WriteValueToCB(nBus, (ushort)(43320 + nIndex), false);
            WriteValueToCB(nOutMin, (ushort)(43260 + nIndex), false);
            WriteValueToCB(nOutMax, (ushort)(43270 + nIndex), false);
            return true;
        }
        /// <summary>
        /// Airflow limits go to 43280 + nIndex and 43290 + nIndex, with the same immediate writes
        /// and always-true result as the sensor setup.
        /// </summary>
        public bool AQ_ConfigureLimitLS(ushort nAirflowAtOutMin, ushort nAirflowAtOutMax, short nIndex)
        {
            WriteValueToCB(nAirflowAtOutMin, (ushort)(43280 + nIndex), false);
            WriteValueToCB(nAirflowAtOutMax, (ushort)(43290 + nIndex), false);
            return true;
        }
        /// <summary>
        /// Boost stop and start thresholds go to 43250 + nIndex and 43360 + nIndex, as immediate
        /// writes; the result is always true.
        /// </summary>
        public bool AQ_ConfigureLimitBoost(int nOutLowForBoostStop, int nOutHighForBoostStart, short nIndex)
        {
            WriteValueToCB(nOutLowForBoostStop, (ushort)(43250 + nIndex), false);
            WriteValueToCB(nOutHighForBoostStart, (ushort)(43360 + nIndex), false);
            return true;
        }
        /// <summary>
        /// Raw value times scale in hundredths, e.g. raw 400 and scale 150 give 400 * 150 / 100 =
        /// 600. Returns 0 for an index of 10 or more, or when either register has not arrived yet.
        /// </summary>
        public double AQ_SensorValueRead(ushort nIndex)
        {
            // Indexes 0..9 are the same range that GetTypeSensorAQ and GetMeasurementSensorAQ
            // accept.
            if (nIndex >= 10)
            {
                return 0;
            }

            ushort nRegister = (ushort)(43390 + nIndex);
            short nResult = -2;
            // A miss returns 0 before the scale factor is looked at, so until the value arrives
            // only this one register is marked prior per call.
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nResult))
            {
                return 0;
            }
            nRegister = (ushort)(43370 + nIndex);
            short nScaleFactor = -2;
            // The factor comes from the same 43370 + nIndex register that AQ_ConfigureSerialSensor
            // writes as hundredths, so a value just written may still be the old one here.
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nScaleFactor))
            {
                return 0;
            }
            return ((double)nResult) * ((double)nScaleFactor) / 100;
        }
        /// <summary>
        /// Checks that the configured COM port exists and can be opened, then closes it again so
        /// the external loader can take it. The call blocks until the loader exits. A true result
        /// means only that the loader ran, not that flashing succeeded.
        /// </summary>
        public bool Bootload(string sDirVersion, ref string sErrorMsg)
        {
            // Cleared first, so the caller gets an empty message both when the port check fails
            // and when the loader runs.
            sErrorMsg = "";
            // check if correct com port name 
            bool bOK = false;
            // Exact, case-sensitive match against the installed port names, e.g. "COM3" does not
            // match "com3". No match returns false with an empty message.
            string[] asPortName = SerialPort.GetPortNames();
            for (short i = 0; bOK == false && i < asPortName.Length; i++)
            {
                bOK = asPortName[i] == m_sPortRTU;
            }
            if (bOK == false)
            {
                return false;
            }
            // Opened at 9600 baud, no parity and one stop bit, whatever m_sSpeedRTU says. This
            // open is only a probe that the port exists and is free.
            SerialPort serialPort = new SerialPort();
            serialPort.Parity = Parity.None;
            serialPort.StopBits = StopBits.One;
            serialPort.PortName = m_sPortRTU;
            serialPort.BaudRate = 9600;
            serialPort.ReadTimeout = 1000;
            // Each of these open failures becomes false, with the exception text in sErrorMsg.
            // Other exception types reach the caller.
            try
            {
                serialPort.Open();
            }
            catch (InvalidOperationException erreur)
            {
                sErrorMsg = "Modbus Open serial port error " + erreur.Message;
                return false;
            }
            catch (ArgumentOutOfRangeException erreur)
            {
                sErrorMsg = "Modbus Open serial port error " + erreur.Message;
                return false;
            }
            catch (ArgumentException erreur)
            {
                sErrorMsg = "Modbus Open serial port error " + erreur.Message;
                return false;
            }
            catch (IOException erreur)
            {
                sErrorMsg = "Modbus Open serial port error " + erreur.Message;
                return false;
            }
            catch (UnauthorizedAccessException erreur)
            {
                sErrorMsg = "Modbus Open serial port error " + erreur.Message;
                return false;
            }
            // The port must be released here; the loader process opens it itself.
            serialPort.Close();

            System.Diagnostics.Process p = new System.Diagnostics.Process();
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
            info.WorkingDirectory = sDirVersion;
            // TAC6 and TAC7 boards use the loader with a "_TAC7" suffix. GetTypeCB needs the board
            // ID, so before identification succeeds the plain name is used.
            info.FileName = "Modloader" + (GetTypeCB() == TYPE_CB.TAC6 || GetTypeCB() == TYPE_CB.TAC7 ? "_TAC7" : "");
            // Board IDs 26006 and 26007 are passed the application file only. All other boards are
            // also passed the EEPROM file (-x).
            if (m_nCIDFromBoard != 26006 && m_nCIDFromBoard != 26007) // not CA
            {
                // Arguments: serial transport, port, fixed baud 9600, slave address, -p with the
                // application file and -x with the EEPROM file, both file names taken from
                // m_zalleTo.
                info.Arguments = string.Format(" serial {0} 9600 {1} -p {2} -x {3}", m_sPortRTU, m_sModbusAddress, m_zalleTo.FILE_APP_NAME, m_zalleTo.FILE_EEPROM_NAME);
            }
            else // CA
            {
                info.Arguments = string.Format(" serial {0} 9600 {1} -p {2}", m_sPortRTU, m_sModbusAddress, m_zalleTo.FILE_APP_NAME);
            }
            p.StartInfo = info;
            // Start throws if the loader cannot be found in sDirVersion. That exception is not
            // caught here and reaches the caller.
            p.Start();
            p.WaitForExit();

            return true;
        }
        /// <summary>
        /// Recursive copy that overwrites files already in the target.
        /// </summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            // CreateDirectory does nothing if the target already exists, so copying onto an
            // existing tree merges into it.
            Directory.CreateDirectory(target.FullName);

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                // Logs each copy on the console with the target folder and file name.
                Console.WriteLine(@"Copying {0}\{1}", target.FullName, fi.Name);
                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                // CreateSubdirectory returns the existing folder when it is already there, so
                // repeated copies do not fail on existing subfolders.
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                // Recursion depth follows the depth of the source tree.
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }
        public void LoadConfig()
        {
            // The result of LoadDoc is dropped, so a missing Config.xml next to the assembly
            // silently leaves the previous settings, and simulation mode if still set, in place.
            LoadDoc(m_sDirApp + "\\Config.xml");
        }
        public virtual bool LoadDoc(string sFile)
        {
            // Only the missing-file case becomes false; XmlDocument.Load throws on unreadable or
            // malformed XML.
            if (File.Exists(sFile) == false)
            {
                return false;
            }
            m_docConfig = new XmlDocument();
            m_docConfig.Load(sFile);
            return ParseConfig(m_docConfig);
        }
        /// <summary>
        /// Rebuilds the register-save lists even when docConfig is null, so a failed parse leaves
        /// them empty rather than stale. Connection settings are applied only when there is exactly
        /// one &lt;Config&gt; element.
        /// </summary>
        public bool ParseConfig(XmlDocument docConfig)
        {
            // Not set to false later, so once docConfig is non-null the method returns true even
            // when no <Config> element is found.
            bool bResult = true;

            // init to all regs
            m_arRegToSave = new List<ushort>();
            m_mapRegisterToDesc = new Dictionary<ushort, string>();
            m_mapRegisterToType = new Dictionary<ushort, ushort>();

            if (docConfig == null)
            {
                return false;
            }
            m_docConfig = docConfig;

            // connexion info
            XmlNodeList lsConfigNode = m_docConfig.GetElementsByTagName("Config");
            XmlNode configNode = null;
            // With zero or several <Config> elements, both the connection settings and the
            // RegistersToSave section are skipped, because that section sits inside this branch;
            // the save lists stay empty.
            if (lsConfigNode.Count == 1)
            {
                configNode = lsConfigNode.Item(0);
                // Attributes are handled in document order, and a later attribute overwrites what
                // an earlier one set.
                for (short i = 0; configNode != null && i < configNode.Attributes.Count; i++)
                {
                    if ((lsConfigNode.Item(0).Attributes[i]).Name == "ComType")
                    {
                        // A ComType value other than the three tested below leaves the transport
                        // unchanged.
                        if ((lsConfigNode.Item(0).Attributes[i]).Value == "TCP/IP")
                        {
                            m_modbusType = Modbus.ModbusType.TCPIP;
                        }
                        else if ((lsConfigNode.Item(0).Attributes[i]).Value == "RTU")
                        {
                            m_modbusType = Modbus.ModbusType.RTU;
                        }
                        else if ((lsConfigNode.Item(0).Attributes[i]).Value == "SIM")
                        {
                            m_modbusType = Modbus.ModbusType.SIM;
                        }
                    }
                    else if ((lsConfigNode.Item(0).Attributes[i]).Name == "Port")
                    {
                        // Port sets both the main port and m_sPortRTU_SAT to the same name.
                        m_sPortRTU = m_sPortRTU_SAT = lsConfigNode.Item(0).Attributes[i].Value;
                    }
                    else if ((lsConfigNode.Item(0).Attributes[i]).Name == "Baudrate")
                    {
                        m_sSpeedRTU = (lsConfigNode.Item(0).Attributes[i]).Value;
                    }
                    else if ((lsConfigNode.Item(0).Attributes[i]).Name == "Parity")
                    {
                        m_sParityRTU = (lsConfigNode.Item(0).Attributes[i]).Value;
                    }
                    else if ((lsConfigNode.Item(0).Attributes[i]).Name == "StopBits")
                    {
                        m_sStopBits = (lsConfigNode.Item(0).Attributes[i]).Value;
                    }
                    else if ((lsConfigNode.Item(0).Attributes[i]).Name == "HostAddress")
                    {
                        m_sHost = (lsConfigNode.Item(0).Attributes[i]).Value;
                        // A host attribute with no ComType given implies TCP/IP. ComType itself
                        // takes priority only if it comes before this attribute.
                        if (m_modbusType == Modbus.ModbusType.NONE)
                        {
                            m_modbusType = Modbus.ModbusType.TCPIP;
                        }
                    }
                    else if ((lsConfigNode.Item(0).Attributes[i]).Name == "HostPort")
                    {
                        m_sHostPort = (lsConfigNode.Item(0).Attributes[i]).Value;
                        if (m_modbusType == Modbus.ModbusType.NONE)
                        {
                            m_modbusType = Modbus.ModbusType.TCPIP;
                        }
                    }
                    else if ((lsConfigNode.Item(0).Attributes[i]).Name == "Address")
                    {
                        m_sModbusAddress = (lsConfigNode.Item(0).Attributes[i]).Value;
                    }
                }
                // If nothing chose a transport, RTU is the default.
                if (m_modbusType == Modbus.ModbusType.NONE)
                {
                    m_modbusType = Modbus.ModbusType.RTU;
                }

                // Unhooks the events before closing the old link so the handlers are not attached
                // twice when the link is rebuilt.
                if (m_modbus != null)
                {
                    m_modbus.m_modbusEventHandler.RaiseComWriteMultiFromMasterEvent -= new EventHandler<ComWriteMultiFromMasterEventArgs>(modbus_ComWriteMultiFromMasterEvent);
                    m_modbus.m_modbusEventHandler.RaiseComExceptionEvent -= new EventHandler<ComExceptionEventArgs>(modbus_ComExceptionEvent);
                    m_modbus.EndCom();
                }
                // Cleared before the transport is chosen, so a non-SIM configuration leaves
                // simulation mode. SetSimMode turns it back on for SIM.
                m_bSimMode = false;
                if (m_modbusType == Modbus.ModbusType.SIM)
                {
                    // In SIM no new link is created. The image is reloaded from par.bin in the
                    // application folder, the same file EndCom writes back.
                    SetSimMode(m_sDirApp + "\\par.bin");
                }
                else
                {
                    // Always built as master here; StartComCB rebuilds the link with the role the
                    // caller asks for.
                    m_modbus = Modbus.CreateModbus(m_modbusType, true);
                    // Register numbers in this class are 4xxxx style; the link subtracts 40001 to
                    // get protocol addresses.
                    m_modbus.SetOffsetAddress(40001);
                    m_modbus.m_modbusEventHandler.RaiseComWriteMultiFromMasterEvent += new EventHandler<ComWriteMultiFromMasterEventArgs>(modbus_ComWriteMultiFromMasterEvent);
                    m_modbus.m_modbusEventHandler.RaiseComExceptionEvent += new EventHandler<ComExceptionEventArgs>(modbus_ComExceptionEvent);
                }

                // registers to save
                lsConfigNode = m_docConfig.GetElementsByTagName("RegistersToSave");
                configNode = null;
                // Only a single <RegistersToSave> element is read, and each child entry adds one
                // register.
                if (lsConfigNode.Count == 1)
                {
                    configNode = lsConfigNode.Item(0);
                    for (short i = 0; configNode != null && i < configNode.ChildNodes.Count; i++)
                    {
                        XmlNode xNodeClassification = configNode.ChildNodes.Item(i);
                        if (xNodeClassification != null && xNodeClassification.Attributes.Count > 0)
                        {
                            for (short j = 0; xNodeClassification != null && j < xNodeClassification.Attributes.Count; j++)
                            {
                                if (xNodeClassification.Attributes[j].Name == "Num")
                                {
                                    // Each entry needs Num before Desc or Type_32. Those two
                                    // attach to the last register added, so if they come first the
                                    // code indexes past an empty list.
                                    m_arRegToSave.Add(Convert.ToUInt16(xNodeClassification.Attributes[j].Value));
                                }
                                else if (xNodeClassification.Attributes[j].Name == "Desc")
                                {
                                    // Dictionary.Add throws ArgumentException if the same register
                                    // appears twice with a Desc, and that exception leaves
                                    // ParseConfig.
                                    m_mapRegisterToDesc.Add(m_arRegToSave[m_arRegToSave.Count - 1], xNodeClassification.Attributes[j].Value);
                                }
                                else if (xNodeClassification.Attributes[j].Name == "Type_32")
                                {
                                    // Only the presence of Type_32 matters. Its value is ignored
                                    // and the register is marked 32-bit with 1.
                                    m_mapRegisterToType.Add(m_arRegToSave[m_arRegToSave.Count - 1], 1);
                                }
                            }
                        }
                    }
                }
            }
            return bResult;
        }
        /// <summary>
        /// Reloads the simulation image from a file but keeps the three code registers (40547,
        /// 40575, 40576) across the reload. When they were absent, 0, 1111 and 2222 are used.
        /// </summary>
        public bool SetSimMode(string sFileParameters)
        {
            // Set before loading, so SetSimValue calls made by a .csv load and all later reads use
            // the image.
            m_bSimMode = true;

            // save some values before reinit
            ushort nAccessLevel = (ushort)(m_mapRegisterToValueSim.ContainsKey(40547) ? m_mapRegisterToValueSim[40547] : 0);
            ushort nProtocolID = (ushort)(m_mapRegisterToValueSim.ContainsKey(40575) ? m_mapRegisterToValueSim[40575] : 1111);
            ushort nBacnetID = (ushort)(m_mapRegisterToValueSim.ContainsKey(40576) ? m_mapRegisterToValueSim[40576] : 2222);

            // The 32-bit flags are cleared together with the words, so only registers that
            // LoadParSim flags again count as pairs.
            m_mapRegisterToValueSim.Clear();
            m_mapRegisterToValueSim32.Clear();
            // A .bin that cannot be opened throws. A file ending in neither .bin nor .csv loads
            // nothing and still returns true, which leaves just the three code registers in the
            // image.
            bool bResult = LoadParSim(sFileParameters);

            // reset some values
            if (!m_mapRegisterToValueSim.ContainsKey(40547))
            {
                m_mapRegisterToValueSim.Add(40547, nAccessLevel);
            }
            else
            {
                m_mapRegisterToValueSim[40547] = nAccessLevel;
            }
            if (!m_mapRegisterToValueSim.ContainsKey(40575))
            {
                m_mapRegisterToValueSim.Add(40575, nProtocolID);
            }
            else
            {
                m_mapRegisterToValueSim[40575] = nProtocolID;
            }
            if (!m_mapRegisterToValueSim.ContainsKey(40576))
            {
                m_mapRegisterToValueSim.Add(40576, nBacnetID);
            }
            else
            {
                m_mapRegisterToValueSim[40576] = nBacnetID;
            }

            return bResult;
        }
        /// <summary>
        /// Non-blocking check. Each call either finds the identity registers cached and fills
        /// m_zalleTo, or queues the missing reads and returns false, so callers poll it until it
        /// returns true. Once the board ID is known, it is not read again until Reset.
        /// </summary>
        public bool HasValidGeneralDataFromBoardAsynchronous()
        {
            bool bSNOK = true;
            bool bCAMOK = true;

            // -1 until identification succeeds. Once the ID is positive this block is skipped and
            // only the stored values are tested.
            if (m_nCIDFromBoard < 0)
            {
                short nCID = 0;
                short nValue = 0;
                short nCAMSensor = -1;
                // While more than one write is queued, it returns false without requesting
                // anything, so identity reads do not compete with a burst of writes.
                if (!WritingRegister())
                {
                    // Register 40009 is the last one in 40003..40009. Once it has arrived, the
                    // whole block is taken as present; the same applies to 48006 and 49157 for
                    // their blocks.
                    if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40009, ref nValue, !MODBUS_MASTER))
                    {
                        // Requested blocks: 40003..40009 (ID and version words), 48004..48006
                        // (boot version), 49154..49157 (serial words) and 44002 (the word used as
                        // hardware version on board 26007).
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 40003, 7);
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 48004, 3);
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 49154, 4);
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 44002, 1);
                        return false;
                    }

                    // SN
                    if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 48006, ref nCAMSensor, !MODBUS_MASTER))
                    {
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 48004, 3);
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 49154, 4);
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 44002, 1);
                        return false;
                    }
                    if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 49157, ref nCAMSensor, !MODBUS_MASTER))
                    {
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 49154, 4);
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 44002, 1);
                        return false;
                    }
                    // nCID only decides whether 44002 must also be present. The ID stored in
                    // m_nCIDFromBoard is read again below.
                    GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40003, ref nCID, !MODBUS_MASTER);

                    // CAM
                    if (nCID == 26007)
                    {
                        if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 44002, ref nCAMSensor, (!MODBUS_MASTER)))
                        {
                            ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 44002, 1);
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }

                // protect from 0
                short nDummy = -2;
                // Written straight into the field, so from here on the ID is no longer -1 and
                // later calls skip this block.
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40003, ref m_nCIDFromBoard, !MODBUS_MASTER);
                // In simulation an ID of 0 is treated as board 26007.
                if (m_nCIDFromBoard == 0 && m_bSimMode == true)
                {
                    m_nCIDFromBoard = 26007;
                }
                // In real mode board 26007 also needs 44002; in simulation the hardware word is
                // not required.
                if (m_nCIDFromBoard == 26007 && m_bSimMode == false)
                {
                    if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 44002, ref nCAMSensor, (!MODBUS_MASTER)))
                    {
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 44002, 1);
                        return false;
                    }
                }
                // GetRegisterValueReceived sets its output to 0 before it looks, so a register
                // still missing gives 0 here, not the -2 start value.
                nDummy = -2;
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40005, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.VER_MAJ = nDummy;
                nDummy = -2;
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40006, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.VER_MIN = nDummy;
                nDummy = -2;
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40007, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.VER_REV = nDummy;
                nDummy = -2;
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40009, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.VER_BUILD = nDummy;
                nDummy = -2;
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 48004, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.BOOT_MAJ = nDummy;
                nDummy = -2;
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 48005, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.BOOT_MIN = nDummy;
                nDummy = -2;
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 48006, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.BOOT_REV = nDummy;
                nDummy = -2;
                // The serial words feed bSNOK, which is part of the result. The boot version words
                // just above are copied but not checked.
                bSNOK &= GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 49154, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.SN1 = nDummy;
                nDummy = -2;
                bSNOK &= GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 49155, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.SN2 = nDummy;
                nDummy = -2;
                bSNOK &= GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 49156, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.SN3 = nDummy;
                nDummy = -2;
                bSNOK &= GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 49157, ref nDummy, !MODBUS_MASTER);
                m_zalleTo.SN4 = nDummy;
                nDummy = -2;
                // When the read is skipped by the left-hand tests (another board ID, or
                // simulation), nDummy keeps -2. Another board therefore stores -2 in VH_CB, and
                // board 26007 in simulation stores 20.
                bCAMOK &= m_nCIDFromBoard != 26007 || m_bSimMode == true || GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 44002, ref nDummy, !MODBUS_MASTER);
                // On board 26007 a hardware version of 0 or less falls back to 20; other boards
                // keep the raw value.
                m_zalleTo.VH_CB = (short)((m_nCIDFromBoard != 26007 || nDummy > 0) ? nDummy : 20);
            }

            // The ID must be positive and all four version words non-negative. Boot version and
            // hardware version play no part in the result.
            return (m_nCIDFromBoard > 0
            && m_zalleTo.VER_MAJ >= 0
            && m_zalleTo.VER_MIN >= 0
            && m_zalleTo.VER_REV >= 0
            && m_zalleTo.VER_BUILD >= 0)
            && bSNOK;
        }
        /// <summary>
        /// Tests the last register of each status block; if it is missing, the whole block is
        /// requested and the method returns false. Blocks are checked one per call, in order.
        /// </summary>
        public bool HasValidStatusFromBoardAsynchronous()
        {
            // Blocks in test order: 40020..40031, 40050..40127, 40150..40195, 40010..40017,
            // 44004..44011, 44020 and 44030..44033. The method returns true only once all seven
            // have arrived.
            ushort nStartRegister = 40020;
            short nQRegister = 12;
            short nValue = 0;
            // Only the last register of the block is tested, e.g. 40020 + 12 - 1 = 40031 here.
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nStartRegister + nQRegister - 1), ref nValue, !MODBUS_MASTER))
            {
                ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), nStartRegister, nQRegister);
                return false;
            }

            nStartRegister = 40050;
            nQRegister = 78;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nStartRegister + nQRegister - 1), ref nValue, !MODBUS_MASTER))
            {
                ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), nStartRegister, nQRegister);
                return false;
            }

            nStartRegister = 40150;
            nQRegister = 46;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nStartRegister + nQRegister - 1), ref nValue, !MODBUS_MASTER))
            {
                ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), nStartRegister, nQRegister);
                return false;
            }

            nStartRegister = 40010;
            nQRegister = 8;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nStartRegister + nQRegister - 1), ref nValue, !MODBUS_MASTER))
            {
                ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), nStartRegister, nQRegister);
                return false;
            }

            nStartRegister = 44004;
            nQRegister = 8;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nStartRegister + nQRegister - 1), ref nValue, !MODBUS_MASTER))
            {
                ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), nStartRegister, nQRegister);
                return false;
            }

            nStartRegister = 44020;
            nQRegister = 1;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nStartRegister + nQRegister - 1), ref nValue, !MODBUS_MASTER))
            {
                ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), nStartRegister, nQRegister);
                return false;
            }

            nStartRegister = 44030;
            nQRegister = 4;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nStartRegister + nQRegister - 1), ref nValue, !MODBUS_MASTER))
            {
                ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), nStartRegister, nQRegister);
                return false;
            }

            return true;
        }
        public short GetControlBoardCID()
        {
            return m_nCIDFromBoard;
        }
        public short GetVerMaj()
        {
            return m_zalleTo.VER_MAJ;
        }
        public short GetVerMin()
        {
            return m_zalleTo.VER_MIN;
        }
        public short GetVerRev()
        {
            return m_zalleTo.VER_REV;
        }
        public short GetVerBuild()
        {
            return m_zalleTo.VER_BUILD;
        }
        public short GetSN1()
        {
            return m_zalleTo.SN1;
        }
        public short GetSN2()
        {
            return m_zalleTo.SN2;
        }
        public short GetSN3()
        {
            return m_zalleTo.SN3;
        }
        public short GetSN4()
        {
            return m_zalleTo.SN4;
        }
        public bool IsBoardSNNull()
        {
            // Reset sets all four words to -1, so this also reports true before the serial words
            // have been read.
            return m_zalleTo.SN1 <= 0 &&
                    m_zalleTo.SN2 <= 0 &&
                    m_zalleTo.SN3 <= 0 &&
                    m_zalleTo.SN4 <= 0;
        }
        public bool IsValidVH(string sBoardSN)
        {
            // TAC7 boards keep whatever VH is already stored. Other types look it up from
            // m_sFileSN and the given serial on every call.
            if (GetTypeCB() != TYPE_CB.TAC7)
            {
                m_zalleTo.VH = m_zalleTo.LookForVH(m_sFileSN, sBoardSN);
            }
            // Both "" and "0.0" count as no hardware version.
            return m_zalleTo.VH != "" && m_zalleTo.VH != "0.0";
        }
        public void WriteToBoardSN()
        {
            // Four immediate writes through WriteValueToCB from the values held in m_zalleTo, SN1
            // to 49154 through SN4 to 49157.
            WriteValueToCB(m_zalleTo.SN1, 49154, false);
            WriteValueToCB(m_zalleTo.SN2, 49155, false);
            WriteValueToCB(m_zalleTo.SN3, 49156, false);
            WriteValueToCB(m_zalleTo.SN4, 49157, false);
        }

        public VALUE_COMFORT GetComfortMode()
        {
            VALUE_COMFORT comfortMode = VALUE_COMFORT.OFF;

            short nHCStatus = 0;
            short nHeatingCFAValve = 0;
            short nComfortFreeCoolingValve = 0;
            // The || operator stops at the first missing register, so the later ones are requested
            // only on a later call, after the earlier ones arrive.
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40098, ref nHeatingCFAValve, !MODBUS_MASTER) ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40168, ref nHCStatus, !MODBUS_MASTER) ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40084, ref nComfortFreeCoolingValve, !MODBUS_MASTER))
            {
                return comfortMode;
            }

            // HC status bit 8 (heating) takes priority. Bit 10 or a valve value of 2 means
            // cooling. FREECOOLING and FREE_COOLING are told apart by whether cooling is also
            // requested while the free-cooling valve is open.
            if (((nHCStatus >> 8) & 1) == 1 || nHeatingCFAValve == 1) { comfortMode = VALUE_COMFORT.HEATING; }
            else if ((((nHCStatus >> 10) & 1) == 1 || nHeatingCFAValve == 2) && nComfortFreeCoolingValve == 0)
            {
                comfortMode = VALUE_COMFORT.COOLING;
            }
            else if (((nHCStatus >> 10) & 1) != 1 && nHeatingCFAValve != 2 && nComfortFreeCoolingValve != 0)
            {
                // For example, status 0, heating valve 0 and free-cooling valve 1 give
                // FREECOOLING. The same values with bit 10 set (status 1024) give FREE_COOLING.
                comfortMode = VALUE_COMFORT.FREECOOLING;
            }
            else if ((((nHCStatus >> 10) & 1) == 1 || nHeatingCFAValve == 2) && nComfortFreeCoolingValve != 0)
            {
                comfortMode = VALUE_COMFORT.FREE_COOLING;
            }

            return comfortMode;
        }
        public bool IsCommunicating()
        {
            return m_modbus != null && m_modbus.IsCommunicating();
        }
        public void ResetCom()
        {
            if (m_modbus != null)
            {
                m_modbus.ResetCom();
            }
        }
        /// <summary>
        /// Rebuilds the link with the requested role. In slave mode the pending slave tables and
        /// received values are cleared so that stale data is not served. Returns false only if
        /// Initialize does not return 1.
        /// </summary>
        public bool StartComCB(bool bModbusMaster = true)
        {
            // In simulation no link is built and the result is true.
            if (m_bSimMode)
            {
                return true;
            }
            // Applied to the outgoing link, if there is one. The new link below gets its role from
            // CreateModbus.
            MODBUS_MASTER = bModbusMaster;
            if (m_modbus != null)
            {
                m_modbus.m_modbusEventHandler.RaiseComWriteMultiFromMasterEvent -= new EventHandler<ComWriteMultiFromMasterEventArgs>(modbus_ComWriteMultiFromMasterEvent);
                m_modbus.m_modbusEventHandler.RaiseComExceptionEvent -= new EventHandler<ComExceptionEventArgs>(modbus_ComExceptionEvent);
                m_modbus.EndCom();
            }
            m_modbus = Modbus.CreateModbus(m_modbusType, bModbusMaster);
            m_modbus.SetOffsetAddress(40001);
            m_modbus.m_modbusEventHandler.RaiseComWriteMultiFromMasterEvent += new EventHandler<ComWriteMultiFromMasterEventArgs>(modbus_ComWriteMultiFromMasterEvent);
            m_modbus.m_modbusEventHandler.RaiseComExceptionEvent += new EventHandler<ComExceptionEventArgs>(modbus_ComExceptionEvent);
            // Stays null for a master; a slave answers only its own address.
            ushort[] arSlaveAdresses = null;
            if (MODBUS_MASTER == false)
            {
                arSlaveAdresses = new ushort[1];
                arSlaveAdresses[0] = (ushort)Convert.ToInt32(m_sModbusAddress);
                m_modbus.ResetReceivedValues();
                m_arRegsValWriteToMaster.Clear();
                m_arRegsNumWriteToMaster.Clear();
            }
            // Transports other than RTU and TCPIP skip Initialize and report true.
            if (m_modbus.m_modbusType == Modbus.ModbusType.RTU)
            {
                if (m_modbus.Initialize(m_sPortRTU, Convert.ToInt32(m_sSpeedRTU), m_sParityRTU, m_sStopBits, arSlaveAdresses) != 1)
                {
                    return false;
                }
            }
            else if (m_modbus.m_modbusType == Modbus.ModbusType.TCPIP)
            {
                if (m_modbus.Initialize(m_sHost, Convert.ToInt32(m_sHostPort), true) != 1)
                {
                    return false;
                }
            }
            return true;
        }
        public void ReadVersionCBAsynchronous()
        {
            // Requests 40005..40009; GetVersionCB uses four of those five words.
            if (WritingRegister() == false)
            {
                ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 40005, 5);
            }
            // Reads only the cache, so the words requested just above are picked up by a later
            // call once they arrive.
            GetVersionCB();
        }
        /// <summary>
        /// Returns the cached value, or the simulation value. A cache miss records the register as
        /// wanted and raises it to prior, so the next poll fetches it. nValue is 0 on a miss.
        /// </summary>
        protected bool GetRegisterValueReceived(ushort nAddress, ushort nRegister, ref short nValue, bool bFromMaster = false, bool bCheckWriting = false)
        {
            nValue = 0;
            if (m_bSimMode)
            {
                // The simulation path ignores nAddress, bFromMaster and bCheckWriting and always
                // succeeds. An absent register reads 0, and the cast keeps the low 16 bits of a
                // combined 32-bit value, e.g. 131073 gives 1.
                nValue = (short)GetSimValue(nRegister);
                return true;
            }
            if (m_modbus != null)
            {
                // Recorded before the lookup, so even a hit keeps the register in the requested
                // set, and its group stays in the poll cycle through CheckGroupToRead.
                if (!m_mapRegistersReadRequested.ContainsKey(nRegister))
                {
                    m_mapRegistersReadRequested.Add(nRegister, 1);
                }
                if (m_modbus.GetRegisterValueReceived(nAddress, nRegister, ref nValue, bFromMaster, bCheckWriting))
                {
                    return true;
                }
                else
                {
                    // register asked as prior reading
                    m_modbus.REGISTER_PRIOR = nRegister;
                    return false;
                }
            }
            // Outside simulation, with no link, every read fails.
            return false;
        }
        public bool GetVersionCB()
        {
            short dummy = 0;
            // Stops at the first missing word. Fields before it are updated, and fields after it
            // keep their previous values.
            if (GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40005, ref dummy, !MODBUS_MASTER) == false)
            {
                return false;
            }
            m_zalleTo.VER_MAJ = dummy;
            if (GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40006, ref dummy, !MODBUS_MASTER) == false)
            {
                return false;
            }
            m_zalleTo.VER_MIN = dummy;
            if (GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40007, ref dummy, !MODBUS_MASTER) == false)
            {
                return false;
            }
            m_zalleTo.VER_REV = dummy;
            if (GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40009, ref dummy, !MODBUS_MASTER) == false)
            {
                return false;
            }
            m_zalleTo.VER_BUILD = dummy;
            return true;
        }
        public virtual void Reset(bool bVersionInfoOnly)
        {
            // -1 marks each field as unknown; HasValidGeneralDataFromBoardAsynchronous tests for
            // these markers before it accepts the identity.
            m_nCIDFromBoard = -1;
            m_zalleTo.VER_MAJ = -1;
            m_zalleTo.VER_MIN = -1;
            m_zalleTo.VER_REV = -1;
            m_zalleTo.VER_BUILD = -1;
            m_zalleTo.SN1 = -1;
            m_zalleTo.SN2 = -1;
            m_zalleTo.SN3 = -1;
            m_zalleTo.SN4 = -1;
            // A version-only reset keeps the link's received values, the slave staging lists and
            // the other m_zalleTo fields.
            if (bVersionInfoOnly)
            {
                return;
            }
            // A new instance also drops every other field, such as boot version and hardware
            // version.
            m_zalleTo = new ZalleTo.ZalleTo();
            if (m_modbus != null)
            {
                m_modbus.ResetReceivedValues();
            }
            m_arRegsValWriteToMaster.Clear();
            m_arRegsNumWriteToMaster.Clear();
        }
        public bool SetRecTypeCB(int nRecType = -1)
        {
            if (!m_bSimMode)
            {
                // 40600 is queued as a 32-bit pair, 40600 and 40601. A negative nRecType falls
                // back to m_nRecCID_PS, and the method always returns true.
                WriteValueToControlBoard((nRecType >= 0 ? nRecType : m_nRecCID_PS), 40600, true);
            }
            else
            {
                // Simulation instead reloads the defaults file whose name starts with the type
                // number.
                ReloadSimParDef(nRecType);
            }
            return true;
        }
        public void FactoryReset(ushort nValue = 1)
        {
            // Queued like any other write. The ResetReadingInfo that follows stops polling by
            // setting DOING, and WriteDoneEvent calls it again when the 40251 write is confirmed.
            WriteValueToControlBoard(nValue, 40251, false);
            ResetReadingInfo();
        }
        public short GetRecTypeFeedback()
        {
            short numberLow = -1;
            short numberHigh = -1;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40020, ref numberLow, !MODBUS_MASTER) ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40021, ref numberHigh, !MODBUS_MASTER))
            {
                // Both words are requested together. A return of -1 means not read yet, as opposed
                // to 0 for a mismatch.
                ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), 40020, 2);
                return -1;
            }
            // The 32-bit REC type is low word + (high << 16), e.g. 0x0001 and 0x0002 give 131073.
            // Returns 1 if it matches m_nRecCID_PS, otherwise 0, or -1 when not read yet.
            return (short)((((ushort)numberLow) + (((ushort)numberHigh) << 16) == m_nRecCID_PS) ? 1 : 0);
        }
        public int GetRecType()
        {
            short numberLow = -1;
            short numberHigh = -1;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40020, ref numberLow, !MODBUS_MASTER) ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40021, ref numberHigh, !MODBUS_MASTER))
            {
                // A miss returns -1 without requesting the block explicitly, though the getter
                // still marks the missing register prior.
                return -1;
            }
            // A high word of 0x8000 or more makes the int negative; e.g. both words 0xFFFF give
            // -1, the same as the miss result.
            return ((ushort)numberLow) + (((ushort)numberHigh) << 16);
        }
        public int GetSN_AHU()
        {
            short numberLow = -1;
            short numberHigh = -1;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 49158, ref numberLow, !MODBUS_MASTER) ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 49159, ref numberHigh, !MODBUS_MASTER))
            {
                return -1;
            }
            return ((ushort)numberLow) + (((ushort)numberHigh) << 16);
        }
        public void GetSN_AHU(ref short nVal1, ref short nVal2)
        {
            // Each word is read on its own, and a missing one comes back 0, not -1, because the
            // getter clears it before looking.
            nVal1 = nVal2 = -1;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 49158, ref nVal1, !MODBUS_MASTER);
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 49159, ref nVal2, !MODBUS_MASTER);
        }
        public bool GetInfoFeedback()
        {
            // BW Flow
            short nValue = -1;
            // RX usage
            short nRX = -1;
            // Recuo/CWHC type
            short nType = -1;
            // max airflow
            m_nMaxAirflow = -1;
            // Each value must be in range or the whole feedback is rejected: the two flags 0..1,
            // type 0..7 and max airflow > 0.
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40026, ref nValue, !MODBUS_MASTER) ||
                nValue < 0 ||
                nValue > 1 ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40027, ref nRX, !MODBUS_MASTER) ||
                nRX < 0 ||
                nRX > 1 ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40055, ref nType, !MODBUS_MASTER) ||
                nType < 0 ||
                nType > 7 ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40101, ref m_nMaxAirflow, !MODBUS_MASTER) ||
                m_nMaxAirflow <= 0)
            {
                // On rejection m_nMaxAirflow is -1 if an earlier check failed, or whatever 40101
                // gave, which is 0 when that register is missing.
                return false;
            }
            // Set only after all four checks pass, so a rejected feedback leaves BW and RX
            // unchanged.
            m_bBW = nValue == 1;
            RX = (nRX == 1);

            return true;
        }
        public bool BW_NO_SENSOR()
        {
            // BF sensor type
            short nValue = -1;
            short nSensor = -1;
            short nFlowUnit = -1;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40026, ref nValue, !MODBUS_MASTER))
            {
                return false;
            }
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40607, ref nSensor, !MODBUS_MASTER) ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40608, ref nFlowUnit, !MODBUS_MASTER))
            {
                return false;
            }
            // True when register 40026 is 1 with sensor 0, or when the flow unit register is 1.
            // Any missing register gives false, the same as the no answer.
            return (nValue == 1 && nSensor == 0) || nFlowUnit == 1;
        }
        /// <summary>
        /// Reads only after factory reset is DONE, with the link ready and the board ID known. In
        /// simulation it instead refreshes the derived simulation registers.
        /// </summary>
        public virtual void ReadRegistersAsynchronous(ushort nStartRegister = 0, short nQRegister = 0)
        {
            // checks
            if (!m_bCanRead ||
                FactoryResetDone != FACTORY_RESET.DONE ||
                ((m_modbus != null) && (m_modbus.CanSend() != 1) || (m_nCIDFromBoard < 0)))
            {
                // The checks group as (link present and not ready) or (board ID unknown): a busy
                // link or an unidentified board stops polling. In simulation with no link only the
                // ID part applies.
                return;
            }

            // sim mode
            if (m_bSimMode)
            {
                // In simulation a poll only refreshes the derived image registers; nothing is
                // sent.
                AdaptSimPar();
                return;
            }

            // get next group of registers to query from modbus
            if (nQRegister == 0)
            {
                // A count given by the caller bypasses the round robin. With the default 0 the
                // next slot is used, and it may give 0 registers when nothing in that slot is
                // wanted.
                GetNextGroupRegToRead(ref nStartRegister, ref nQRegister);
            }
            ushort nAddress = (ushort)Convert.ToInt32(m_sModbusAddress);
            // The link may adjust the start and count through the ref arguments before the read is
            // sent.
            m_modbus.TreatGroupRegValRequestedBeforeRead(nAddress, false, ref nStartRegister, ref nQRegister);
            // With a count of 0 no register gets a timeout stamp.
            ReadModbusRegisters(nAddress, nStartRegister, nQRegister);
        }
        /// <summary>
        /// As master, sends a function-3 read. As slave, it publishes the pending write tables for
        /// the master to collect and arms the 2 s wait timer. Either way it stamps each register in
        /// the range for timeout tracking; a register already waiting keeps its original stamp.
        /// </summary>
        private void ReadModbusRegisters(ushort nAddress, ushort nStartRegister, short nQRegister)
        {
            if (m_modbus != null)
            {
                if (MODBUS_MASTER == true)
                {
                    // Function code 3 is the Modbus read of holding registers.
                    m_modbus.ReadReg(nAddress, nStartRegister, nQRegister, 3);
                }
                else
                {
                    // Staged writes are handed over once and the lists emptied, so each staged
                    // value reaches only one table.
                    m_modbus.BuildTableSlave(nAddress, nStartRegister, nQRegister, m_arRegsNumWriteToMaster, m_arRegsValWriteToMaster);
                    m_arRegsNumWriteToMaster.Clear();
                    m_arRegsValWriteToMaster.Clear();
                    // Armed on each slave read; the tick handler disables it 2 s later.
                    m_timerWaitMaster.IsEnabled = true;
                }

                for (short i = 0; i < nQRegister; i++)
                {
                    if (!m_mapRegisterToTimeRead.ContainsKey((ushort)(nStartRegister + i)))
                    {
                        m_mapRegisterToTimeRead.Add((ushort)(nStartRegister + i), DateTime.Now);
                        // Only newly stamped registers lose their retry count. A re-read from
                        // CheckReadModbusTimeout finds the stamp still present, so its count
                        // survives.
                        if (m_mapRegisterToRetryRead.ContainsKey((ushort)(nStartRegister + i)))
                        {
                            m_mapRegisterToRetryRead.Remove((ushort)(nStartRegister + i));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Round robin over fixed register groups, one group per call. A group is returned when its
        /// read-all flag is set or when a register in it was requested; otherwise nStartRegister
        /// stays 0. Past the last group the index wraps to 0 without being advanced.
        /// </summary>
        protected virtual void GetNextGroupRegToRead(ref ushort nStartRegister, ref short nQRegister)
        {
            nStartRegister = 0;
            nQRegister = 0;
            ushort nSR = 0;
            short nQR = 0;
            // nIndex numbers the slots: slot 0 is 40010, slot 27 is the alarm bitmap at 40300, and
            // m_nIndexGroupToRead 28 reaches the wrap branch.
            short nIndex = 0;

            // nIndex++ gives each branch the next slot number, so inserting a branch shifts the
            // slot of every later group.
            if (m_nIndexGroupToRead == nIndex++)
            { // general info
                nSR = 40010;
                nQR = 8;
                if (m_bReadGroupGE || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // extra general info
                nSR = 44000;
                nQR = 2;
                if (m_bReadGroupGE || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // status
                nSR = 40020;
                nQR = 12;
                if (m_bReadGroupST || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // setpoints
                nSR = 40050;
                // Setpoints cover 40050..40110, ending just before the 40111 input/output group.
                nQR = 61;
                if (m_bReadGroupST || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                    m_bReadGroupST = false; // read all at least once
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // inputs/outputs
                nSR = 40111;
                nQR = 6;
                if (m_bReadGroupIO || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // inputs/outputs
                nSR = 40150;
                // Covers 40150..40191, so 40172, the next slot's register, is also read here.
                nQR = 42;
                if (m_bReadGroupIO || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // inputs/outputs
                nSR = 40172;
                nQR = 1;
                if (m_bReadGroupIO || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // inputs/outputs
                // 40186..40189, the last input/output group; selecting it clears the IO read-all
                // flag.
                nSR = 40186;
                nQR = 4;
                if (m_bReadGroupIO || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                    m_bReadGroupIO = false; // read all at least once
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // control
                nSR = 40200;
                nQR = 6;
                if (m_bReadGroupCL || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // control
                nSR = 40220;
                nQR = 11;
                if (m_bReadGroupCL || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // control
                nSR = 40254;
                nQR = 6;
                if (m_bReadGroupCL || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                    m_bReadGroupCL = false; // read all at least once
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // boost
                nSR = 40400;
                nQR = 8;
                if (m_bReadGroupBS || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // boost
                nSR = 40420;
                nQR = 39;
                // 40420..40458, which includes language (40420), set operating mode (40426) and
                // the maintenance periods (40457 and 40458).
                if (m_bReadGroupBS || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                    m_bReadGroupBS = false; // read all at least once
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // alarms statuses
                nSR = 40500;
                // Alarm statuses span 40500..40560 here and 40561..40609 in the next slot.
                nQR = 61;
                if (m_bReadGroupAS || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // alarms statuses
                nSR = 40561;
                nQR = 49;
                if (m_bReadGroupAS || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // time schedule
                nSR = 41000;
                nQR = 60;
                if (m_bReadGroupTS)
                {
                    if (m_nReadIndexTS >= 0 && m_nReadIndexDay >= 0)
                    {
                        // Schedule layout: 60 registers per day, 10 per time slot. E.g. day 2,
                        // slot 3 -> 41000 + 120 + 30 = 41150.
                        nStartRegister = (ushort)(41000 + m_nReadIndexDay*10*6 + m_nReadIndexTS*10);
                        nQRegister = 10;
                        // Clearing the flag here means slots 16..21 fall back to CheckGroupToRead,
                        // so only that one time slot is forced.
                        m_bReadGroupTS = false;
                    }
                    else
                    {
                        // With the flag set and no valid indexes, the whole first day is read, and
                        // the six following slots read 41060..41419 in turn.
                        nStartRegister = nSR;
                        nQRegister = nQR;
                    }
                }
                else if (CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // time schedule
                nSR = 41060;
                nQR = 60;
                // Parsed as (flag set and no valid indexes) or (a register in the range was
                // requested).
                if (m_bReadGroupTS && (m_nReadIndexTS < 0 || m_nReadIndexDay < 0) || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // time schedule
                nSR = 41120;
                nQR = 60;
                if (m_bReadGroupTS && (m_nReadIndexTS < 0 || m_nReadIndexDay < 0) || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // time schedule
                nSR = 41180;
                nQR = 60;
                if (m_bReadGroupTS && (m_nReadIndexTS < 0 || m_nReadIndexDay < 0) || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // time schedule
                nSR = 41240;
                nQR = 60;
                if (m_bReadGroupTS && (m_nReadIndexTS < 0 || m_nReadIndexDay < 0) || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // time schedule
                nSR = 41300;
                nQR = 60;
                if (m_bReadGroupTS && (m_nReadIndexTS < 0 || m_nReadIndexDay < 0) || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // time schedule
                nSR = 41360;
                nQR = 60;
                if (m_bReadGroupTS && (m_nReadIndexTS < 0 || m_nReadIndexDay < 0) || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                    m_bReadGroupTS = false; // read all at least once
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // summer/winter
                nSR = 41500;
                // 41500..41512.
                nQR = 13;
                if (m_bReadGroupSL || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                    m_bReadGroupSL = false; // read all at least once
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // summer/winter
                nSR = 41800;
                // 41800..41811, the three four-register season blocks used by GetSeasonPeriod and
                // SetSeasonPeriod.
                nQR = 12;
                if (m_bReadGroupSM || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                    m_bReadGroupSM = false; // read all at least once
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // alarm params
                nSR = 43000;
                // 43000..43005, which holds 43003, the Vmax used for Pa conversions.
                nQR = 6;
                if (m_bReadGroupAS || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                    m_bReadGroupAS = false; // read all at least once
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // periodic start-stop params
                nSR = 40600;
                // 40600..40614, including the REC type pair 40600/40601 and registers 40607,
                // 40608, 40611 and 40614, which are read elsewhere.
                nQR = 15;
                if (m_bReadGroupPS || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                    m_bReadGroupPS = false; // read all at least once
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // auto params
                nSR = 40700;
                // 40700..40722.
                nQR = 23;
                if (m_bReadGroupAP || CheckGroupToRead(nSR, nQR))
                {
                    nStartRegister = nSR;
                    nQRegister = nQR;
                    m_bReadGroupAP = false; // read all at least once
                }
            }
            else if (m_nIndexGroupToRead == nIndex++)
            { // alarms
                // The alarm bitmap is returned on every cycle with no flag or request check; its
                // five registers cover 40300..40304.
                nStartRegister = 40300;
                nQRegister = 5;
            }
            else
            {
                // This call gives an empty range, and the following call starts again at slot 0.
                m_nIndexGroupToRead = 0;
                return;
            }
            // Advances for every slot 0..27, so a caller that gets 0 registers still moves on to
            // the next slot.
            m_nIndexGroupToRead++;
        }
        /// <summary>
        /// Packs two characters per register, low byte first, e.g. "AB" -&gt; 0x4241. The second
        /// character is truncated to a byte while the first is not. Registers left over up to nQReg
        /// are written with 0.
        /// </summary>
        public void WriteTextToCB(string sText, ushort nStartReg, ushort nQReg)
        {
            // At most 2 * nQReg characters are written, e.g. nQReg 3 takes the first 6.
            for (short i = 0; i < sText.Length && i < (2 * nQReg); i += 2)
            {
                int nValue = sText[i] + ((i + 1 < sText.Length) ? (byte)sText[i + 1] << 8 : 0);
                // Each register goes out at once through WriteValueToCB, not through the write
                // queue.
                WriteValueToCB(nValue, (ushort)(nStartReg + (i / 2)), false);
            }
            // Zero padding starts after the registers already filled. For example, 5 characters
            // fill 3 registers, so with nQReg 4 only nStartReg + 3 is zeroed; text of 2 * nQReg
            // characters or more gets no padding.
            for (short i = (short)(sText.Length / 2 + (sText.Length % 2)); i < nQReg; i++)
            {
                WriteValueToCB(0, (ushort)(nStartReg + i), false);
            }
        }
        private bool CheckGroupToRead(ushort nStartRegister, short nQRegister)
        {
            // Linear scan over the whole range, e.g. 61 lookups for the setpoint group when
            // nothing in it is wanted.
            for (short i = 0; i < nQRegister; i++)
            {
                if (m_mapRegistersReadRequested.ContainsKey((ushort)(nStartRegister + i)))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Sends every pending write in one pass and then empties the queue. Time and value are
        /// recorded only for a register not already being tracked.
        /// </summary>
        public virtual void WriteRegistersAsynchronous()
        {
            if (m_modbus == null ||
                m_arRegistersToWrite.Count == 0 ||
                m_modbus.CanSend() != 1)
            {
                // A busy link leaves the queue untouched for a later call.
                return;
            }
            // Each entry goes out immediately through WriteValueToCB with b32 false, so a queued
            // 32-bit pair is sent as two 16-bit writes.
            for (short i = 0; i < m_arRegistersToWrite.Count; i++)
            {
                ushort nRegister = m_arRegistersToWrite[i];
                int nValue = m_arValuesToWrite[i];
                if (!m_mapRegisterToTimeWrite.ContainsKey(nRegister))
                {
                    m_mapRegisterToTimeWrite.Add(nRegister, DateTime.Now);
                }
                if (!m_mapRegisterToValueWrite.ContainsKey(nRegister))
                {
                    m_mapRegisterToValueWrite.Add(nRegister, nValue);
                }
                WriteValueToCB(nValue, nRegister, false);
            }
            // Emptied after the loop, so WritingRegister reports false once a batch has been
            // handed to the link; confirmation is then tracked in the time and value maps.
            m_arRegistersToWrite.Clear();
            m_arValuesToWrite.Clear();
        }
        public virtual bool WritingRegister()
        {
            // True only when more than one write is pending.
            return (m_arRegistersToWrite.Count > 1);
        }
        public FACTORY_RESET FactoryResetDone
        {
            get { return m_bFactoryResetDone; }
            set { m_bFactoryResetDone = value; }
        }
        public virtual void WriteDoneEvent(ComWriteDoneEventArgs arEventWriteDone)
        {
            if (arEventWriteDone == null)
            {
                return;
            }
            // Completing a write moves its value to "last written" and clears its timeout and
            // retry state.
            ushort nRegister = arEventWriteDone.Register;
            if (m_mapRegisterToTimeWrite.ContainsKey(nRegister))
            {
                m_mapRegisterToTimeWrite.Remove(nRegister);
            }
            // Removed first because Dictionary.Add below throws on an existing key.
            if (m_mapRegisterToValueWriteLast.ContainsKey(nRegister))
            {
                m_mapRegisterToValueWriteLast.Remove(nRegister);
            }
            if (m_mapRegisterToValueWrite.ContainsKey(nRegister))
            {
                m_mapRegisterToValueWriteLast.Add(nRegister, m_mapRegisterToValueWrite[nRegister]);
                m_mapRegisterToValueWrite.Remove(nRegister);
            }
            if (m_mapRegisterToRetryWrite.ContainsKey(nRegister))
            {
                m_mapRegisterToRetryWrite.Remove(nRegister);
            }
            // Writing 40251 makes the board reset, so all read tracking restarts.
            if (nRegister == 40251)
            {
                // reboot after reset value
                ResetReadingInfo();
            }
        }
        private void modbus_ComExceptionEvent(object sender, ComExceptionEventArgs e)
        {
            // Acts only in slave mode, and only for error codes -9..-1 carrying the master
            // multi-write error message. It then drops the data queued for the master.
            if (MODBUS_MASTER == true || e.ErrorCode <= -10 || e.ErrorCode >= 0 || e.Message != "Master 0x10 error")
            {
                return;
            }
            // Dropping the received values and staged writes makes the next slave read build its
            // tables from scratch.
            m_modbus.ResetReceivedValues();
            m_arRegsValWriteToMaster.Clear();
            m_arRegsNumWriteToMaster.Clear();
            m_timerWaitMaster.IsEnabled = false;
        }
        private void modbus_ComWriteMultiFromMasterEvent(object sender, EventArgs e)
        {
            if (e == null || MODBUS_MASTER == true)
            {
                return;
            }
        }
        private void timerWaitMaster_Tick(object sender, EventArgs e)
        {
            // Disables itself on the first tick, so it fires once per arming.
            m_timerWaitMaster.IsEnabled = false;
        }
        public virtual void ResetReadingInfo()
        {
            // Only read tracking is reset; queued writes and write timeouts are left as they are.
            m_mapRegisterToTimeRead.Clear();
            m_mapRegisterToRetryRead.Clear();
            m_nIndexGroupToRead = 0;
            FactoryResetDone = FACTORY_RESET.DOING;
            ResetGroupToRead();
        }
        public void ResetGroupToRead()
        {
            m_bReadGroupST = false;
            m_bReadGroupGE = false;
            m_bReadGroupIO = false;
            m_bReadGroupCL = false;
            m_bReadGroupBS = false;
            m_bReadGroupAS = false;
            m_bReadGroupTS = false;
            m_bReadGroupSL = false;
            m_bReadGroupSM = false;
            m_bReadGroupPS = false;
            m_bReadGroupAP = false;
            m_nReadIndexTS = -1;
            m_nReadIndexDay = -1;
            // With the requested set empty, CheckGroupToRead selects nothing until getters ask for
            // registers again.
            m_mapRegistersReadRequested.Clear();
        }
        public void ReadAllGroups()
        {
            m_bReadGroupST = true;
            m_bReadGroupGE = true;
            m_bReadGroupIO = true;
            m_bReadGroupCL = true;
            m_bReadGroupBS = true;
            m_bReadGroupAS = true;
            // The schedule indexes are left as they are, so a slot chosen earlier with ReadGroupTS
            // still narrows the first schedule group.
            m_bReadGroupTS = true;
            m_bReadGroupSL = true;
            m_bReadGroupSM = true;
            m_bReadGroupPS = true;
            m_bReadGroupAP = true;
        }
        public void ReadGroupST(bool bRead)
        {
            m_bReadGroupST = bRead;
        }
        public void ReadGroupGE(bool bRead)
        {
            m_bReadGroupGE = bRead;
        }
        public void ReadGroupIO(bool bRead)
        {
            m_bReadGroupIO = bRead;
        }
        public void ReadGroupCL(bool bRead)
        {
            m_bReadGroupCL = bRead;
        }
        public void ReadGroupBS(bool bRead)
        {
            m_bReadGroupBS = bRead;
        }
        public void ReadGroupAS(bool bRead)
        {
            m_bReadGroupAS = bRead;
        }
        public void ReadGroupTS(bool bRead, short nIndexTS, short nIndexDay)
        {
            // Negative indexes ask for the whole schedule; both >= 0 ask for one 10-register slot.
            m_bReadGroupTS = bRead;
            m_nReadIndexTS = nIndexTS;
            m_nReadIndexDay = nIndexDay;
        }
        public void ReadGroupSL(bool bRead)
        {
            m_bReadGroupSL = bRead;
        }
        public void ReadGroupSM(bool bRead)
        {
            m_bReadGroupSM = bRead;
        }
        public void ReadGroupPS(bool bRead)
        {
            m_bReadGroupPS = bRead;
        }
        public void ReadGroupAP(bool bRead)
        {
            m_bReadGroupAP = bRead;
        }
        public virtual void ReadDoneEvent(Dictionary<int, int> mapRegValRec)
        {
            if (mapRegValRec == null)
            {
                return;
            }
            foreach (KeyValuePair<int, int> kvp in mapRegValRec)
            {
                // Keys are cast to ushort. Only tracking is updated here; GetRegisterValueReceived
                // takes the values themselves from the link.
                ushort nKey = (ushort)kvp.Key;
                if (m_mapRegisterToTimeRead.ContainsKey(nKey))
                {
                    m_mapRegisterToTimeRead.Remove(nKey);
                }
                if (m_mapRegisterToRetryRead.ContainsKey(nKey))
                {
                    m_mapRegisterToRetryRead.Remove(nKey);
                }
            }
            // Each finished read starts the next one, forming a poll chain. The chain pauses while
            // more than one write is queued, while CanRead is false, or while the link is not
            // ready.
            if (WritingRegister() == false)
            {
                // continue
                ReadRegistersAsynchronous();
            }
        }
        /// <summary>
        /// Re-reads each register whose read is more than 1 s old, up to 3 retries. On the fourth
        /// timeout the register is reported in arRegisterFailed and its retry count is dropped. The
        /// dictionary is iterated over a copy because ReadModbusRegisters edits it.
        /// </summary>
        public bool CheckReadModbusTimeout(ref Queue<ushort> arRegisterFailed)
        {
            if (m_modbus == null)
            {
                return false;
            }
            // The caller's queue must be non-null. It is cleared, then refilled with the registers
            // that ran out of retries.
            arRegisterFailed.Clear();
            Dictionary<ushort, DateTime> mapRegisterToTimeReadBis1 = new Dictionary<ushort, DateTime>(m_mapRegisterToTimeRead);
            // Bis1 is iterated, and Bis2 receives the refreshed stamps and replaces the tracking
            // map at the end.
            Dictionary<ushort, DateTime> mapRegisterToTimeReadBis2 = new Dictionary<ushort, DateTime>(mapRegisterToTimeReadBis1);
            foreach (KeyValuePair<ushort, DateTime> kvp in mapRegisterToTimeReadBis1)
            {
                if ((DateTime.Now - kvp.Value).TotalSeconds > 1.0)
                {
                    // re-read
                    ushort nKey = kvp.Key;
                    short nRetryRead = 0;
                    if (m_mapRegisterToRetryRead.ContainsKey(nKey))
                    {
                        nRetryRead = m_mapRegisterToRetryRead[nKey];
                        m_mapRegisterToRetryRead.Remove(nKey);
                    }
                    m_mapRegisterToRetryRead.Add(nKey, (short)(nRetryRead + 1));
                    // Trace: timeouts raise the count to 1, 2 and 3 with a re-read each time; the
                    // fourth makes it 4, and the register is reported as failed.
                    if (nRetryRead + 1 <= 3)
                    {
                        ReadModbusRegisters((ushort)Convert.ToInt32(m_sModbusAddress), nKey, 1);
                        mapRegisterToTimeReadBis2[nKey] = DateTime.Now;
                    }
                    else
                    {
                        // The stale stamp stays in the map, so the next check starts a fresh cycle
                        // of three retries for this register.
                        arRegisterFailed.Enqueue(nKey);
                        m_mapRegisterToRetryRead.Remove(nKey);
                    }
                }
            }
            m_mapRegisterToTimeRead = new Dictionary<ushort, DateTime>(mapRegisterToTimeReadBis2);
            return arRegisterFailed.Count > 0;
        }
        public bool CheckWriteModbusTimeout(ref Queue<ushort> arRegisterFailed)
        {
            if (m_modbus == null)
            {
                return false;
            }
            arRegisterFailed.Clear();
            Dictionary<ushort, DateTime> mapRegisterToTimeWriteBis = new Dictionary<ushort, DateTime>(m_mapRegisterToTimeWrite);
            Dictionary<ushort, int> mapRegisterToValueWriteBis = new Dictionary<ushort, int>(m_mapRegisterToValueWrite);
            foreach (KeyValuePair<ushort, DateTime> kvp in mapRegisterToTimeWriteBis)
            {
                ushort nRegister = kvp.Key;
                // A write of 40601 is never retried; instead its pending queue entries are
                // removed.
                if (nRegister == 40601)
                {
                    // remove all writings
                    for (short i = 0; i < m_arRegistersToWrite.Count; i++)
                    {
                        // Both parallel lists lose the same index, and i-- keeps the scan on the
                        // element that moved into that slot. The 40601 tracking entry is kept, so
                        // this runs on every check until WriteDoneEvent clears it.
                        if (m_arRegistersToWrite[i] == nRegister)
                        {
                            m_arRegistersToWrite.RemoveAt(i);
                            m_arValuesToWrite.RemoveAt(i);
                            i--;
                        }
                    }
                }
                else if ((DateTime.Now - kvp.Value).TotalSeconds > 1.0)
                {
                    // re-write
                    short nRetryWrite = 0;
                    if (m_mapRegisterToRetryWrite.ContainsKey(nRegister))
                    {
                        nRetryWrite = m_mapRegisterToRetryWrite[nRegister];
                        m_mapRegisterToRetryWrite.Remove(nRegister);
                    }
                    m_mapRegisterToRetryWrite.Add(nRegister, (short)(nRetryWrite + 1));
                    // Same scheme as reads: resends 1..3 get a fresh stamp, and the fourth timeout
                    // gives up.
                    if (nRetryWrite + 1 <= 3)
                    {
                        // Stamped before resending, so the next timeout counts from this resend.
                        m_mapRegisterToTimeWrite[nRegister] = DateTime.Now;
                        // Retries go to the front of the queue (bResendAfterTimeout).
                        WriteValueToControlBoard(mapRegisterToValueWriteBis[nRegister], nRegister, Is32bitsRegister(nRegister), true);
                    }
                    else
                    {
                        arRegisterFailed.Enqueue(nRegister);
                        // The link is told of the timeout for this register.
                        m_modbus.WriteTimeout((ushort)Convert.ToInt32(m_sModbusAddress), nRegister);
                    }
                }
            }
            // Registers that gave up lose all their write tracking, so a later write of the same
            // value is sent again.
            for (short i = 0; i < arRegisterFailed.Count; i++)
            {
                if (m_mapRegisterToTimeWrite.ContainsKey(arRegisterFailed.ElementAt(i)))
                {
                    m_mapRegisterToTimeWrite.Remove(arRegisterFailed.ElementAt(i));
                }
                if (m_mapRegisterToValueWriteLast.ContainsKey(arRegisterFailed.ElementAt(i)))
                {
                    m_mapRegisterToValueWriteLast.Remove(arRegisterFailed.ElementAt(i));
                }
                if (m_mapRegisterToValueWrite.ContainsKey(arRegisterFailed.ElementAt(i)))
                {
                    m_mapRegisterToValueWrite.Remove(arRegisterFailed.ElementAt(i));
                }
                if (m_mapRegisterToRetryWrite.ContainsKey(arRegisterFailed.ElementAt(i)))
                {
                    m_mapRegisterToRetryWrite.Remove(arRegisterFailed.ElementAt(i));
                }
            }
            return arRegisterFailed.Count > 0;
        }
        /// <summary>
        /// Queues a write. Without resend, a write of 1 is skipped when the latest queued value for
        /// that register is 1 too, and any write is skipped when the same value is already being
        /// written. A 32-bit value is queued as low word then high word at register + 1. Writing
        /// starts at once if the queue was empty.
        /// </summary>
        protected void WriteValueToControlBoard(int nValue, ushort nRegister, bool b32, bool bResendAfterTimeout = false)
        {
            // Simulation stores the value at once with bFromUser true, because m_bSimMode is true
            // here, so linked simulation registers follow.
            if (m_bSimMode)
            {
                // sim mode
                SetSimValue(nRegister, nValue, b32, m_bSimMode);
                return;
            }
            // Captured before queueing: only a call that finds the queue empty starts sending.
            // Otherwise the entries wait for the next WriteRegistersAsynchronous.
            bool bStartWriting = (m_arRegistersToWrite.Count == 0);
            if (!bResendAfterTimeout)
            {
                // i holds the first match from the end and stops the loop. Only the newest queued
                // write for the register is tested.
                for (short i = -1, j = (short)(m_arRegistersToWrite.Count - 1); i < 0 && j >= 0; j--)
                {
                    if (m_arRegistersToWrite[j] == nRegister && m_arValuesToWrite[j] == 1 && nValue == 1) // if 2 consecutives writes of 1 (in types of registers), means a reset before pressing on "send"
                    {
                        return;
                    }
                    else if (m_arRegistersToWrite[j] == nRegister)
                    {
                        i = j; // no need to write a value for the same register if not different to the last asked to be written

                    }
                }
                // For example, writing 5 while 5 is still awaiting confirmation for this register
                // is dropped; writing 6 is queued.
                if (m_mapRegisterToValueWrite.ContainsKey(nRegister) && m_mapRegisterToValueWrite[nRegister] == nValue)
                {
                    return;
                }
            }
            if (!b32)
            {
                if (!bResendAfterTimeout)
                {
                    m_arRegistersToWrite.Add(nRegister);
                    m_arValuesToWrite.Add(nValue);
                }
                else
                {
                    // Resends go to the front of the queue, so they are sent before newer writes.
                    m_arRegistersToWrite.Insert(0, nRegister);
                    m_arValuesToWrite.Insert(0, nValue);
                }
            }
            else if (b32)
            {
                // For example, 131073 splits into low 1 and high 2.
                short nLow = (short)(nValue & 65535);
                short nHigh = (short)((nValue >> 16) & 65535);
                if (!bResendAfterTimeout)
                {
                    m_arRegistersToWrite.Add(nRegister);
                    m_arValuesToWrite.Add(nLow);
                    m_arRegistersToWrite.Add((ushort)(nRegister + 1));
                    m_arValuesToWrite.Add(nHigh);
                }
                else
                {
                    // A resent pair takes slots 0 and 1, low word first.
                    m_arRegistersToWrite.Insert(0, nRegister);
                    m_arValuesToWrite.Insert(0, nLow);
                    m_arRegistersToWrite.Insert(1, (ushort)(nRegister + 1));
                    m_arValuesToWrite.Insert(1, nHigh);
                }
            }
            if (bStartWriting)
            {
                WriteRegistersAsynchronous();
            }
        }
        /// <summary>
        /// Writes straight away, bypassing the queue and its dedup. In slave mode the value is
        /// instead staged for the master, and staging a register twice overwrites the first value.
        /// </summary>
        public virtual void WriteValueToCB(int nValue, ushort nRegister, bool b32)
        {
            if (m_bSimMode == true)
            {
                // sim mode
                SetSimValue(nRegister, nValue, b32, true);
                // In simulation, a factory reset (40251) or a REC-type write (40600) reloads the
                // defaults for the REC type, keeping the three code registers. Only 40251 wipes
                // the image first.
                if (nRegister == 40251 || nRegister == 40600)
                {
                    // Read after the SetSimValue above, so a write to 40600 reloads the defaults
                    // for the new type.
                    int nREC = GetSimValue(40600);
                    ushort nAccessLevel = (ushort)(m_mapRegisterToValueSim.ContainsKey(40547) ? m_mapRegisterToValueSim[40547] : 0);
                    ushort nProtocolID = (ushort)(m_mapRegisterToValueSim.ContainsKey(40575) ? m_mapRegisterToValueSim[40575] : 1111);
                    ushort nBacnetID = (ushort)(m_mapRegisterToValueSim.ContainsKey(40576) ? m_mapRegisterToValueSim[40576] : 2222);

                    if (nRegister == 40251)
                    {
                        m_mapRegisterToValueSim.Clear();
                        m_mapRegisterToValueSim32.Clear();
                    }
                    // For 40600 the image is not cleared first, so the defaults file is merged
                    // into the current values.
                    ReloadSimParDef(nREC); // this function will not read again the REC type, we already know it

                    if (!m_mapRegisterToValueSim.ContainsKey(40547))
                    {
                        m_mapRegisterToValueSim.Add(40547, nAccessLevel);
                    }
                    else
                    {
                        m_mapRegisterToValueSim[40547] = nAccessLevel;
                    }
                    if (!m_mapRegisterToValueSim.ContainsKey(40575))
                    {
                        m_mapRegisterToValueSim.Add(40575, nProtocolID);
                    }
                    else
                    {
                        m_mapRegisterToValueSim[40575] = nProtocolID;
                    }
                    if (!m_mapRegisterToValueSim.ContainsKey(40576))
                    {
                        m_mapRegisterToValueSim.Add(40576, nBacnetID);
                    }
                    else
                    {
                        m_mapRegisterToValueSim[40576] = nBacnetID;
                    }
                }
            }
            else if (MODBUS_MASTER == true)
            {
                if (b32 == true)
                {
                    WriteValue32ToCB(nValue, nRegister);
                }
                else
                {
                    // The cast keeps the low 16 bits, e.g. 65535 is sent as -1, bit pattern
                    // 0xFFFF.
                    m_modbus.WriteReg((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, (short)nValue);
                }
            }
            else
            {
                // slave : register & value must have the same index
                short nIndex = -1;
                // Finds the register's slot; nIndex stays -1 when it is not staged yet. A 32-bit
                // update assumes the high word follows in slot nIndex + 1.
                for (short i = 0; nIndex < 0 && i < m_arRegsNumWriteToMaster.Count; i++)
                {
                    nIndex = (short)((m_arRegsNumWriteToMaster[i] == nRegister) ? i : -1);
                }
                if (b32 == false)
                {
                    if (nIndex < 0)
                    {
                        // Register and value are appended together to keep the two lists
                        // index-aligned.
                        m_arRegsNumWriteToMaster.Add(nRegister);
                        m_arRegsValWriteToMaster.Add((ushort)nValue);
                    }
                    else
                    {
                        m_arRegsValWriteToMaster[nIndex] = (ushort)nValue;
                    }
                }
                else if (b32 == true)
                {
                    short nValueLow = (short)(nValue & 65535);
                    short nValueHigh = (short)((nValue >> 16) & 65535);
                    // A new 32-bit entry takes two adjacent slots, low word then high word.
                    if (nIndex < 0)
                    {
                        m_arRegsNumWriteToMaster.Add(nRegister);
                        m_arRegsValWriteToMaster.Add((ushort)nValueLow);
                        m_arRegsNumWriteToMaster.Add((ushort)(nRegister + 1));
                        m_arRegsValWriteToMaster.Add((ushort)nValueHigh);
                    }
                    else
                    {
                        m_arRegsValWriteToMaster[nIndex] = (ushort)nValueLow;
                        m_arRegsValWriteToMaster[nIndex + 1] = (ushort)nValueHigh;
                    }
                }
            }
        }
        /// <summary>
        /// Two separate single-register writes, low word first, then the high word at register + 1.
        /// </summary>
        public void WriteValue32ToCB(int nValue, ushort nRegister)
        {
            // Has an effect only in simulation; ReloadSimParDef returns at once otherwise.
            if (nRegister == 40600)
            {
                // save current type of REC locally (SIM)
                ReloadSimParDef(nValue); // this function will not read again the REC type, we already know it
            }
            if (m_modbus == null)
            {
                return; // sim mode
            }
            // write low part
            short nLow = (short)(nValue & 65535);
            // For example, 70000 is sent as low 4464 and high 1, since 70000 = 65536 + 4464.
            m_modbus.WriteReg((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, nLow);

            // write high part
            short nHigh = (short)((nValue >> 16) & 65535);
            m_modbus.WriteReg((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nRegister + 1), nHigh);
        }
        /// <summary>
        /// Loads the simulation file in folder &lt;app&gt;\&lt;board ID&gt; whose name starts with
        /// the REC type number.
        /// </summary>
        private void ReloadSimParDef(int nTypeREC)
        {
            if (!m_bSimMode)
            {
                return;
            }
            // reload par.bin corresponding to type of rec in 40020/40021
            string sDirCID = string.Format("{0}\\{1}", m_sDirApp, m_nCIDFromBoard);
            // Directory.GetFiles throws when that folder does not exist.
            string[] asList = Directory.GetFiles(sDirCID);
            foreach (string sFileName in asList)
            {
                // The first occurrence of the type digits in the full path must sit right after
                // the folder separator. The first matching file, in directory order, is loaded.
                if (sFileName.IndexOf(string.Format("{0}", nTypeREC)) == sDirCID.Length + 1)
                {
                    // LoadParSim merges into the image; only the 40251 path in WriteValueToCB
                    // clears it first.
                    LoadParSim(sFileName);
                    return;
                }
            }
        }
        /// <summary>
        /// Builds a suffix like "_GLOBAL X 40 TOP (EC).bin". A file matches only when that suffix
        /// sits right after a 6-character prefix, and the prefix is parsed as the REC type.
        /// </summary>
        public int FindRecTypeFromSimPar(string sTypeX, string sTypeUnit, string sSize, string sTypeImpeller)
        {
            string sTopExists = "";
            // GLOBAL TOP becomes GLOBAL with "TOP " placed before the impeller part, and GLOBAL LP
            // drops sTypeX, leaving two spaces.
            if (sTypeUnit.ToUpper() == "GLOBAL TOP")
            {
                sTypeUnit = "GLOBAL";
                sTopExists = "TOP ";
            }
            else if (sTypeUnit.ToUpper() == "GLOBAL LP")
            {
                sTypeX = "";
            }
            string sUniqueString = string.Format("_{0} {1} {2} {3}({4}).bin", sTypeUnit, sTypeX, sSize, sTopExists, sTypeImpeller).ToUpper();
            string sDirCID = string.Format("{0}\\{1}", m_sDirApp, m_nCIDFromBoard);
            string[] asList = Directory.GetFiles(sDirCID);
            foreach (string sFileName in asList)
            {
                // The +7 skips the separator and the 6-character prefix, e.g.
                // "...\26007\001234_GLOBAL X 40 TOP (EC).bin" gives 1234.
                if (sFileName.ToUpper().IndexOf(sUniqueString) == sDirCID.Length + 7)
                {
                    // Convert.ToInt32 throws if the six prefix characters are not a number.
                    return Convert.ToInt32(sFileName.Substring(sDirCID.Length + 1, 6));
                }
            }
            return -1;
        }
        public void SetKitCA(bool bKitCA)
        {
            // The two registers are always written as opposites: a kit gives 40607 = 1 and 40608 =
            // 0, and no kit gives the reverse.
            WriteValueToControlBoard(bKitCA ? 1 : 0, 40607, false);
            WriteValueToControlBoard(bKitCA ? 0 : 1, 40608, false);
        }
        public virtual void EndCom()
        {
            if (m_modbus != null)
            {
                m_modbus.EndCom();
            }

            // save par.bin
            if (m_bSimMode && m_mapRegisterToValueSim.Count > 0)
            {
                // A snapshot of the image, so the file follows the dictionary's enumeration order.
                KeyValuePair<ushort, ushort>[] kvpRegVal = m_mapRegisterToValueSim.ToArray();
                // par.bin holds 4 bytes per register: register high, register low, value high,
                // value low, e.g. 40020=5 -> 9C 54 00 05.
                using (FileStream fileOut = new FileStream(m_sDirApp + "\\par.bin", FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // One 4-byte record per entry; FileMode.Create replaced any earlier par.bin,
                    // so the file holds exactly the current image.
                    foreach (KeyValuePair<ushort, ushort> kvp in kvpRegVal)
                    {
                        byte[] byteToWrite = { (byte)((kvp.Key >> 8) & 0xFF), (byte)(kvp.Key & 0xFF), (byte)((kvp.Value >> 8) & 0xFF), (byte)(kvp.Value & 0xFF) };
                        fileOut.Write(byteToWrite, 0, byteToWrite.Length);
                    }
                }
            }

            // All read and write tracking and the write queue are dropped, so queued writes are
            // lost after EndCom.
            m_mapRegisterToTimeRead.Clear();
            m_mapRegisterToTimeWrite.Clear();
            m_mapRegisterToValueWriteLast.Clear();
            m_mapRegisterToValueWrite.Clear();
            m_mapRegisterToRetryRead.Clear();
            m_mapRegisterToRetryWrite.Clear();
            m_arRegistersToWrite.Clear();
            m_arValuesToWrite.Clear();
            m_nIndexGroupToRead = 0;
            ResetGroupToRead();
        }
        public bool CB_24V()
        {
            // Uses the same two board IDs as HasFieldBusExtender.
            return m_nCIDFromBoard == 26000 || m_nCIDFromBoard == 26001;
        }
        public string GetActiveAlarmList()
        {
            string sList = "";
            // 5 registers, or 6 on TAC7, so the list is 80 or 96 characters when all of them have
            // arrived.
            short nQRegisters = (short)GetBitmapQRegisters();
            short nValue = -2;
            ushort nSR = GetBitmapStartRegister();
            // One character per bit, LSB first. A register that has not been read is skipped,
            // which shifts the bit positions of later registers.
            for (short i = 0; i < nQRegisters; i++)
            {
                if (GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nSR + i), ref nValue, !MODBUS_MASTER))
                {
                    for (short j = 0; j < 16; j++)
                    {
                        // For example, a register value of 5 gives "1010000000000000".
                        sList += (((nValue >> j) & 1) == 1) ? '1' : '0';
                    }
                }
            }
            return sList;
        }
        public ushort GetBitmapStartRegister()
        {
            return 40300;
        }
        public ushort GetBitmapQRegisters()
        {
            return GetTypeCB() != TYPE_CB.TAC7 ? (ushort)5 : (ushort)6;
        }
        public bool HasFieldBusExtender()
        {
            return m_nCIDFromBoard == 26000 || m_nCIDFromBoard == 26001;
        }
        public bool TestHMI()
        {
            return m_nCIDFromBoard == 26006 || m_nCIDFromBoard == 26007;
        }

        public bool GetLayout(ref short nValue)
        {
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40614, ref nValue, !MODBUS_MASTER, true);
        }

        public bool GetTypeSensorAQ(ref TYPE_AQ_SENSOR typeSensorAQ, ushort nIndexSensor)
        {
            typeSensorAQ = TYPE_AQ_SENSOR.NOT_PRESENT;
            short nValue = -2;
            // The index is checked first, so an index of 10 or more requests no register.
            if (nIndexSensor >= 10 ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(43210 + nIndexSensor), ref nValue, !MODBUS_MASTER, true))
            {
                return false;
            }
            // Cast without a range check, so a value beyond I2C_RH still converts.
            typeSensorAQ = (TYPE_AQ_SENSOR)nValue;
            return true;
        }
        public bool GetMeasurementSensorAQ(ref TYPE_AQ_MEASURE typeMeasureAQ, ushort nIndexSensor)
        {
            typeMeasureAQ = TYPE_AQ_MEASURE.UNDEFINED;
            short nValue = -2;
            if (nIndexSensor >= 10 ||
                !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(43230 + nIndexSensor), ref nValue, !MODBUS_MASTER, true))
            {
                return false;
            }
            typeMeasureAQ = (TYPE_AQ_MEASURE)nValue;
            return true;
        }
        public bool GetTypeComSAT(ref short nValue)
        {
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40103, ref nValue, !MODBUS_MASTER, true);
        }
        public bool GetTemperatureFromSensor(ref short nValueTenthCelsius, short nIndexBase1)
        {
            // -999 stays only when the index is out of range; otherwise the getter overwrites it,
            // with 0 on a miss.
            nValueTenthCelsius = -999;
            if (nIndexBase1 < 1 || nIndexBase1 > 8)
            {
                return false;
            }
            // Index 1..8 maps to 40155..40162, the same registers as GetT1 through GetT8.
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(40155 + nIndexBase1 - 1), ref nValueTenthCelsius, !MODBUS_MASTER, true);
        }
        public bool GetCustomerID(ref int nValue)
        {
            // A 32-bit read of 44000 (low word) and 44001 (high word).
            return GetRegisterValue(ref nValue, 44000, true);
        }

        public bool GetTimeSlotMinute(ref short nValue, short nIndexTimeSlot, short nIndexDay)
        {
            // The slot start is at 41000 + day * 60 + slot * 10, e.g. day 1, slot 2 gives 41080.
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(41000 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), ref nValue, !MODBUS_MASTER, true))
            {
                return false;
            }
            // Time slot start is stored as hour*100 + minute, e.g. 1430 -> 14:30. Negative values
            // mean unset and are passed through.
            nValue = (nValue > 0) ? (short)(nValue % 100) : nValue;
            return true;
        }
        public bool GetTimeSlotHour(ref short nValue, short nIndexTimeSlot, short nIndexDay)
        {
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(41000 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), ref nValue, !MODBUS_MASTER, true))
            {
                return false;
            }
            // For example, 1430 gives 14; zero and negative values pass through unchanged.
            nValue = (nValue > 0) ? (short)(nValue / 100) : nValue;
            return true;
        }
        public bool GetTimeSlotWorkingMode(ref OPERATING_MODE operatingMode, short nIndexTimeSlot, short nIndexDay)
        {
            short nOpMode = (short)operatingMode;
            // The working mode is the second word of the slot. On a miss the method returns false
            // and operatingMode keeps the caller's value.
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(41001 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), ref nOpMode, !MODBUS_MASTER, true))
            {
                return false;
            }
            operatingMode = (OPERATING_MODE)nOpMode;
            return true;
        }
        public void SetTimeSlotWorkingMode(OPERATING_MODE operatingMode, short nIndexTimeSlot, short nIndexDay)
        {
            WriteValueToControlBoard((int)operatingMode, (ushort)(41001 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), false);
        }
        public bool GetTimeSlotSetpoint(ref short nValue, short nIndexTimeSlot, short nIndexDay)
        {
            // The setpoint is at +3 of the slot; the heat and cool setpoints follow at +5 and +6,
            // in tenths.
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(41003 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), ref nValue, !MODBUS_MASTER, true);
        }
        public void SetTimeSlotSetpoint(short nValue, short nIndexTimeSlot, short nIndexDay)
        {
            WriteValueToControlBoard(nValue, (ushort)(41003 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), false);
        }
        public bool GetTimeSlotSetpointHeat(ref double dValue, short nIndexTimeSlot, short nIndexDay)
        {
            short nValue = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(41005 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), ref nValue, !MODBUS_MASTER, true))
            {
                return false;
            }
            // Tenths, e.g. 215 gives 21.5.
            dValue = nValue / 10.0;
            return true;
        }
        public void SetTimeSlotSetpointHeat(double dValue, short nIndexTimeSlot, short nIndexDay)
        {
            // The cast truncates, e.g. 21.57 is stored as 215.
            WriteValueToControlBoard((int)(dValue * 10), (ushort)(41005 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), false);
        }
        public bool GetTimeSlotSetpointCool(ref double dValue, short nIndexTimeSlot, short nIndexDay)
        {
            short nValue = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(41006 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), ref nValue, !MODBUS_MASTER, true))
            {
                return false;
            }
            dValue = nValue / 10.0;
            return true;
        }
        public void SetTimeSlotSetpointCool(double dValue, short nIndexTimeSlot, short nIndexDay)
        {
            WriteValueToControlBoard((int)(dValue * 10), (ushort)(41006 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), false);
        }
        /// <summary>
        /// For example, 7 h 5 min is stored as 705.
        /// </summary>
        public void SetTimeSlotStart(short nHour, short nMinute, short nIndexTimeSlot, short nIndexDay)
        {
            // A negative hour or minute is written as -1, which clears the slot.
            WriteValueToControlBoard((nHour < 0 || nMinute < 0) ? -1 : nHour * 100 + nMinute, (ushort)(41000 + nIndexDay * 10 * 6 + nIndexTimeSlot * 10), false);
        }

        public bool GetSeasonPeriod(SEASON_FEATURE seasonFeature, ref short nDayStart, ref short nMonthStart, ref short nDayEnd, ref short nMonthEnd)
        {
            // All four outputs are zeroed first. The && operator stops at the first missing
            // register, so the later ones are not requested on that call.
            nDayStart = nMonthStart = nDayEnd = nMonthEnd = 0;
            // Four registers per season: day start, month start, day end, month end. UNDEFINED
            // (-1) would point four registers below the bypass block.
            ushort nRegDayStart = (ushort)(41800 + 4 * (short)seasonFeature);
            ushort nRegMonthStart = (ushort)(41801 + 4 * (short)seasonFeature);
            ushort nRegDayEnd = (ushort)(41802 + 4 * (short)seasonFeature);
            ushort nRegMonthEnd = (ushort)(41803 + 4 * (short)seasonFeature);
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegDayStart, ref nDayStart, !MODBUS_MASTER, true) &&
                    GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegMonthStart, ref nMonthStart, !MODBUS_MASTER, true) &&
                    GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegDayEnd, ref nDayEnd, !MODBUS_MASTER, true) &&
                    GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegMonthEnd, ref nMonthEnd, !MODBUS_MASTER, true);
        }
        public void SetSeasonPeriod(SEASON_FEATURE seasonFeature, short nDayStart, short nMonthStart, short nDayEnd, short nMonthEnd)
        {
            ushort nRegDayStart = (ushort)(41800 + 4 * (short)seasonFeature);
            ushort nRegMonthStart = (ushort)(41801 + 4 * (short)seasonFeature);
            ushort nRegDayEnd = (ushort)(41802 + 4 * (short)seasonFeature);
            ushort nRegMonthEnd = (ushort)(41803 + 4 * (short)seasonFeature);
            WriteValueToControlBoard(nDayStart, nRegDayStart, false);
            WriteValueToControlBoard(nMonthStart, nRegMonthStart, false);
            WriteValueToControlBoard(nDayEnd, nRegDayEnd, false);
            WriteValueToControlBoard(nMonthEnd, nRegMonthEnd, false);
        }

        public static ushort GetLanguageCB_Register()
        {
            return 40420;
        }
        public bool GetLanguageCB(ref LANGUAGE_CB languageCB)
        {
            // EN (0) is reported on failure as well as for a board value of 0.
            languageCB = LANGUAGE_CB.EN;
            ushort nRegister = GetLanguageCB_Register();
            short nValue = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER, true))
            {
                return false;
            }
            languageCB = (LANGUAGE_CB)nValue;
            return true;
        }
        public void SetLanguageCB(LANGUAGE_CB languageCB)
        {
            ushort nRegister = GetLanguageCB_Register();
            WriteValueToControlBoard((int)languageCB, nRegister, false);
        }
        public bool GetOperatingModeSet(ref OPERATING_MODE operatingMode)
        {
            operatingMode = OPERATING_MODE.OFF;
            // Reads 40426, part of the 40420..40458 poll group.
            ushort nRegister = 40426;
            short nValue = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER, true))
            {
                return false;
            }
            operatingMode = (OPERATING_MODE)nValue;
            return true;
        }
        public short GetCT()
        {
            ushort nRegister = 40024;
            short clientType = -2;
            // A missing register returns 0, not -2, because the getter clears its output first.
            // The same holds for the other -2 start values below.
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref clientType, !MODBUS_MASTER, true);
            return clientType;
        }

        public bool GetTimeCB(ref short nSeconds, ref short nMinutes, ref short nHours, ref short nDay, ref short nMonth, ref short nYear, ref short nWeekday)
        {
            // nRegister++ walks 40400 through 40406: seconds, minutes, hours, day, month, year and
            // weekday, the order in which AdaptSimPar fills the clock in simulation.
            ushort nRegister = 40400;
            // The non-short-circuit & makes every register get requested even after one misses.
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister++, ref nSeconds, !MODBUS_MASTER, true) &
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister++, ref nMinutes, !MODBUS_MASTER, true) &
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister++, ref nHours, !MODBUS_MASTER, true) &
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister++, ref nDay, !MODBUS_MASTER, true) &
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister++, ref nMonth, !MODBUS_MASTER, true) &
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister++, ref nYear, !MODBUS_MASTER, true) &
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister++, ref nWeekday, !MODBUS_MASTER, true);
        }
        public void SetTimeHourCB(short nValue)
        {
            // Each clock setter queues one register of the 40400..40406 block; seconds and weekday
            // have no setter here.
            WriteValueToControlBoard(nValue, 40402, false);
        }

        public void SetTimeMinuteCB(short nValue)
        {
            WriteValueToControlBoard(nValue, 40401, false);
        }

        public void SetTimeDayCB(short nValue)
        {
            WriteValueToControlBoard(nValue, 40403, false);
        }

        public void SetTimeMonthCB(short nValue)
        {
            WriteValueToControlBoard(nValue, 40404, false);
        }

        public void SetTimeYearCB(short nValue)
        {
            WriteValueToControlBoard(nValue, 40405, false);
        }
        public void SetMaintenancePeriod(bool b3MonthOr12, bool bSet)
        {
            // The set values are truncated to shorts: 8553.6 -> 8553 and 2138.4 -> 2138.
            WriteValueToCB(b3MonthOr12 ? (short)(8553.6 * (bSet ? 1 : 0)) : (short)(2138.4 * (bSet ? 1 : 0)), (ushort)(b3MonthOr12 ? 40458 : 40457), false);
        }
        public short GetMaintenancePeriodSet(bool b3MonthOr12)
        {
            ushort nRegister = (ushort)(b3MonthOr12 ? 40458 : 40457);
            short nResult = -2;
            // Returns the raw hours as stored; a missing register gives 0.
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nResult, !MODBUS_MASTER);
            return nResult;
        }
        public int GetMaintenancePeriodActual(bool b3MonthOr12)
        {
            int nResult = 0;
            // A 32-bit pair at 40109/40110 or 40096/40097; both low registers are listed in
            // Is32bitsRegister.
            GetRegisterValue(ref nResult, (ushort)(b3MonthOr12 ? 40109 : 40096), true);
            return nResult;
        }
        public int GetBoostType()
        {
            int nResult = 0;
            GetRegisterValue(ref nResult, 40577, false);
            return nResult;
        }

        public int GetMaintenancePeriodRest(bool b3MonthOr12)
        {
            // Remaining days = (set - actual) / 24, clamped at 0 and rounded, e.g. 36 h -> 2 days.
            return (int)(Math.Max(0, GetMaintenancePeriodSet(b3MonthOr12) - GetMaintenancePeriodActual(b3MonthOr12)) / 24.0 + 0.5);
        }
        public void ResetMaintenanceHours(bool b3MonthOr12)
        {
            // An immediate write of 1, not through the queue.
            WriteValueToCB(1, (ushort)(b3MonthOr12 ? 40261 : 40260), false);
        }
        public short GetDelatPaAlarm(short nFlow)
        {
            // nFlow 1 selects 40104; any other value selects 40105.
            ushort nRegister = (ushort)((nFlow == 1) ? 40104 : 40105);
            short nAlarm = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nAlarm, !MODBUS_MASTER);
            return nAlarm;
        }
        public short GetPaAl()
        {
            ushort nRegister = 40431;
            short nAlarm = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nAlarm, !MODBUS_MASTER);
            return nAlarm;
        }

        public short GetRXTolRPM()
        {
            // get RX tol RPM
            ushort nRegister = 43802;
            short nTol = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nTol, !MODBUS_MASTER);
            return nTol;
        }
        public void SetRXTolRPM(ushort nRXTolRPM)
        {
            // set RX tol RPM
            WriteValueToCB(nRXTolRPM, 43802, false);
        }
        public void SetPaAl(bool bSet)
        {
            WriteValueToCB(bSet ? 1 : 0, 40431, false);
        }
        public void DoPaAlInit()
        {
            WriteValueToCB(1, 40253, false);
        }
        public void DoReset(short nValue = 1)
        {
            // An immediate write. In simulation AdaptSimPar sets 40250 back to 0 on the next poll.
            WriteValueToCB(nValue, 40250, false);
        }
        public bool GetFanPaModbus(short nFan, ref short nPressure)
        {
            // Fan 1 reads 40106; any other value reads 40107.
            ushort nRegister = (ushort)((nFan == 1) ? 40106 : 40107);
            nPressure = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nPressure, !MODBUS_MASTER);
        }
        public bool GetFiltersPaModbus(short nFan, ref short nPressure)
        {
            bool bOK = true;
            ushort nRegister = (ushort)((nFan == 1) ? 43495 : 43496);
            short nDp2V_A = -2;
            // A reading of 0 counts as failure, yet the pressure below is still computed and comes
            // out 0.
            bOK &= GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nDp2V_A, !MODBUS_MASTER) && nDp2V_A != 0;
            nRegister = (ushort)((nFan == 1) ? 43505 : 43506);
            short nDpMax = -2;
            bOK &= GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nDpMax, !MODBUS_MASTER);
            // Scales the maximum by the percent reading, e.g. 500 * 40 / 100 = 200, rounded.
            nPressure = (short)(nDpMax * nDp2V_A / 100.0 + 0.5);
            return bOK;
        }

        public short GetAFStatus() // filter diff pressure alarm (only dampers are closed on filter alarm)
        {
            ushort nRegister = 40083;
            short nAlarm = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nAlarm, !MODBUS_MASTER);
            return nAlarm;
        }
        public short GetPVTStatus() // vacuum pressure switch status
        {
            ushort nRegister = 40086;
            short nAlarm = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nAlarm, !MODBUS_MASTER);
            return nAlarm;
        }
        public short GetCTStatus() // clogged trap alarm
        {
            ushort nRegister = 40085;
            short nAlarm = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nAlarm, !MODBUS_MASTER);
            return nAlarm;
        }
        public short GetBypassStatus() // bypass damper on/off
        {
            ushort nRegister = 40084;
            short nBypassState = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nBypassState, !MODBUS_MASTER);
            return nBypassState;
        }
        public short GetBypassPos() // bypass damper position
        {
            ushort nRegister = 40091;
            short nBypassPos = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nBypassPos, !MODBUS_MASTER);
            return nBypassPos;
        }
        /// <summary>
        /// nTypeRegister 3 reads holding registers and 4 reads input registers. In real mode, when
        /// the flow unit is %, 40100 is forced to 0 and 40101 to 100. A 32-bit value combines the
        /// two words as unsigned, e.g. low 0xFFFF and high 0 -&gt; 65535.
        /// </summary>
        public bool GetRegisterValue(ref int nValue, ushort nRegister, bool b32, short nTypeRegister = 3)
        {
            // Cleared first, so a false return leaves 0.
            nValue = 0;
            short nDummy = -2;
            if (nTypeRegister == 3)
            {
                if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nDummy, !MODBUS_MASTER))
                {
                    return false;
                }
            }
            else if (nTypeRegister == 4)
            {
                // Input registers come straight from the link, bypassing the simulation image and
                // the requested-register set.
                if (!m_modbus.GetInputValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nDummy, !MODBUS_MASTER))
                {
                    return false;
                }
            }
            if (!SIM_MODE)
            {
                // translate percent values accordingly if unit is % (airflow set point and limits)
                string sFlowUnit = "";
                if (nRegister == 40100 && GetFlowUnit(ref sFlowUnit) && sFlowUnit == "%")
                {
                    nDummy = 0;
                }
                else if (nRegister == 40101 && GetFlowUnit(ref sFlowUnit) && sFlowUnit == "%")
                {
                    nDummy = 100;
                }
            }
            // For a 32-bit pair this value, low or forced, is replaced below by the combined word.
            nValue = nDummy;
            if (b32)
            {
                short nValueHigh = -2;
                if (nTypeRegister == 3)
                {
                    if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nRegister + 1), ref nValueHigh, !MODBUS_MASTER))
                    {
                        return false;
                    }
                }
                else if (nTypeRegister == 4)
                {
                    if (!m_modbus.GetInputValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nRegister + 1), ref nValueHigh, !MODBUS_MASTER))
                    {
                        return false;
                    }
                }
                nValue = (ushort)nDummy + ((ushort)nValueHigh << 16);
            }
            return true;
        }

        public bool GetRegisterText(ref string sValue, ushort nRegisterStart, ushort nLength)
        {
            sValue = "";
            short nDummy = 0;
            for (short i = 0; i < nLength; i++)
            {
                // Stops at the first missing register and returns false, leaving the characters
                // gathered so far in sValue.
                if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nRegisterStart + i), ref nDummy, !MODBUS_MASTER))
                {
                    return false;
                }
                // Low byte first, two characters per register; zero bytes are dropped.
                byte b = (byte)(nDummy & 255);
                if (b > 0)
                {
                    sValue += ((char)b).ToString();
                }
                b = (byte)((nDummy >> 8) & 255);
                if (b > 0)
                {
                    sValue += ((char)b).ToString();
                }
            }
            return true;
        }
        public double GetT1()
        {
            ushort nRegister = 40155;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            // Tenths of a degree, e.g. 215 gives 21.5; a missing register gives 0.0. GetT2 through
            // GetT8 read 40156..40162 the same way.
            return nValue / 10.0;
        }

        public double GetT2()
        {
            ushort nRegister = 40156;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue / 10.0;
        }

        public double GetT3()
        {
            ushort nRegister = 40157;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue / 10.0;
        }

        public double GetT4()
        {
            ushort nRegister = 40158;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue / 10.0;
        }

        public double GetT5()
        {
            ushort nRegister = 40159;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue / 10.0;
        }

        public double GetT6()
        {
            ushort nRegister = 40160;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue / 10.0;
        }

        public double GetT7()
        {
            ushort nRegister = 40161;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue / 10.0;
        }

        public double GetT8()
        {
            ushort nRegister = 40162;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue / 10.0;
        }

        public short GetAFdPA()
        {
            ushort nRegister = 40108;
            short dPa = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref dPa, !MODBUS_MASTER);
            return dPa;
        }

        public short GetSetpointOwner()
        {
            ushort nRegister = 40443;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public OPERATING_MODE GetOperatingMode()
        {
            ushort nRegister = 40108;
            short nValue = -1;
            // A missing register gives OFF (0), not UNDEFINED, because the getter clears its
            // output first.
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return (OPERATING_MODE)nValue;
        }
        public bool GetFixedOperatingMode(OPERATING_MODE operationMode)
        {
            // LS, CPf and CPs count as not fixed; every other mode counts as fixed.
            return operationMode != OPERATING_MODE.LS &&
                   operationMode != OPERATING_MODE.CPf &&
                   operationMode != OPERATING_MODE.CPs;
        }
        public bool GetControlType(ref CONTROLED_BY controledBy)
        {
            ushort nRegister = 40087;
            short nValue = -2;
            // Only 1..11, the range CONTROLED_BY covers, is accepted. On failure controledBy is
            // left as the caller passed it.
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER) ||
                nValue < 1 || nValue > 11)
            {
                return false;
            }
            controledBy = (CONTROLED_BY)nValue;
            return true;
        }
        public void UserStart(short nSelAuto, short nSelSpeed, short nSelBoost)
        {
            // Queued in the order boost, auto, speed.
            WriteValueToControlBoard(nSelBoost, 40228, false);
            WriteValueToControlBoard(nSelAuto, 40202, false);
            WriteValueToControlBoard(nSelSpeed, 40203, false);
        }
        public void UserSpeed(short nSelSpeed)
        {
            WriteValueToControlBoard(nSelSpeed, 40203, false);
        }
        public void UserAuto(short nSelAuto)
        {
            WriteValueToControlBoard(nSelAuto, 40202, false);
        }
        public void UserBoost(short nSelBoost)
        {
            WriteValueToControlBoard(nSelBoost, 40228, false);
        }
        public void EnableComfort(bool bHeat, bool bCool)
        {
            // 0 means enabled: bHeat true writes 0 to 40230, which IsUserHeatEnabled reads back
            // the same way.
            WriteValueToControlBoard(bHeat ? 0 : 1, 40230, false);
            WriteValueToControlBoard(bCool ? 0 : 1, 40229, false);
        }
        public bool IsUserHeatEnabled(ref bool bEnabled)
        {
            bEnabled = false;
            ushort nRegister = 40230;
            short nValue = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER, true))
            {
                return false;
            }
            // Any value other than 0 counts as disabled.
            bEnabled = nValue == 0;
            return true;
        }
        public bool IsUserCoolEnabled(ref bool bEnabled)
        {
            bEnabled = false;
            ushort nRegister = 40229;
            short nValue = -2;
            bool bHeatEnabled = false;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER, true) ||
                !IsUserHeatEnabled(ref bHeatEnabled))
            {
                return false;
            }
            // Cooling counts as enabled only when heating is disabled.
            bEnabled = (!bHeatEnabled && nValue == 0);
            return true;
        }

        public bool GetChangeOver(ref short nValue)
        {
            ushort nRegister = 40589;
            nValue = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER, true);
        }

        public bool GetCurrentWorkMode(ref short nValue)
        {
            ushort nRegister = 40052;
            nValue = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER, true);
        }

        public bool UserStartFeedback(ref short nSelAuto, ref short nSelSpeed, ref short nSelBoost)
        {
            ushort nRegister = 40202;
            bool bOK = GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSelAuto, !MODBUS_MASTER, true);
            nRegister = 40203;
            // The non-short-circuit & makes all three registers get requested, even after a miss.
            bOK = bOK & GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSelSpeed, !MODBUS_MASTER, true);
            nRegister = 40228;
            bOK = bOK & GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSelBoost, !MODBUS_MASTER, true);
            return bOK;
        }

        public short GetModbusComError(TYPE_SENSOR_MODBUS typeSensor)
        {
            ushort nRegister = 0;
            switch (typeSensor)
            {
                case TYPE_SENSOR_MODBUS.AF:
                    nRegister = 40112;
                    break;
                case TYPE_SENSOR_MODBUS.CP1:
                    nRegister = 40113;
                    break;
                case TYPE_SENSOR_MODBUS.CP2:
                    nRegister = 40114;
                    break;
                case TYPE_SENSOR_MODBUS.CA1:
                    nRegister = 40115;
                    break;
                case TYPE_SENSOR_MODBUS.CA2:
                    nRegister = 40116;
                    break;
                default:
                    // An unknown sensor returns -2 without reading.
                    return -2;
            }
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public short GetInK2()
        {
            ushort nRegister = 40153;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public short GetInK3()
        {
            ushort nRegister = 40154;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public short GetVminLS()
        {
            ushort nRegister = 40438;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public short GetVmaxLS()
        {
            ushort nRegister = 40439;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public short GetQatVminLS()
        {
            ushort nRegister = 40440;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public short GetQatVmaxLS()
        {
            ushort nRegister = 40441;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public short GetOutKWin()
        {
            // RX, set by GetInfoFeedback, selects 40196 instead of 40186.
            ushort nRegister = RX ? (ushort)40196 : (ushort)40186;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public short GetOutKWout()
        {
            ushort nRegister = 40187;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public short GetOutKWext()
        {
            ushort nRegister = 40188;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public short GetOutEBA()
        {
            ushort nRegister = 40174;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }
        public short GetOutEBA_REV()
        {
            // TAC6 and TAC7 read 40175; other boards read 40174.
            ushort nRegister = (ushort)(GetTypeCB() != TYPE_CB.TAC6 && GetTypeCB() != TYPE_CB.TAC7 ? 40174 : 40175);
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }
        public short GetOutIBA_REV()
        {
            ushort nRegister = 40172;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }
        public short GetOutKWext10()
        {
            ushort nRegister = 40174;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }
        public short GetOutEBA_COOL()
        {
            ushort nRegister = 40175;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }
        public short GetOutNV()
        {
            ushort nRegister = 40172;
            short nValue = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER);
            return nValue;
        }

        public double GetSetpointFan(short nFan)
        {
            ushort nRegister = (ushort)((nFan == 1) ? 40056 : 40057);
            short nSP = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSP, !MODBUS_MASTER);
            bool bInt = false;
            // For example, raw 55 with a setpoint unit of V gives 5.5. Fan 1 uses the supply type;
            // any other fan number uses the exhaust type, which looks up fan 3's unit.
            return nSP / GetMeasuredUnitFactorConversion((nFan == 1) ? VALUE_TYPE.FAN_SETPOINT_SUP : VALUE_TYPE.FAN_SETPOINT_EXH, ref bInt);
        }

        public bool HasModulatingBypass()
        {
            ushort nRegister = 40025;
            short nByModulate = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nByModulate, !MODBUS_MASTER) &&
                    nByModulate == 1;
        }

        public bool HasKWin()
        {
            ushort nRegister = 40022;
            short nKWin = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nKWin, !MODBUS_MASTER) &&
                    nKWin == 1;
        }

        public bool HasPostheater(ref bool bPostheater)
        {
            bPostheater = false;
            bool bIBA = false;
            bool bEBA = false;
            bool bEBA_REV = false;
            bool bKWext = false;
            bool bKWext10 = false;
            // The || operator stops at the first failed read, so later flags are requested on
            // later calls.
            if (!HasIBA(ref bIBA) ||
                !HasEBA(ref bEBA) ||
                !HasEBA_REV(ref bEBA_REV) ||
                !HasKWext(ref bKWext) ||
                !HasKWext10(ref bKWext10))
            {
                return false;
            }
            // HasKWout is not part of the success test above, and a missing 40023 simply counts as
            // false.
            bPostheater = bIBA || bEBA || bEBA_REV || HasKWout() || bKWext || bKWext10;
            return true;
        }

        public bool HasPostcooler(ref bool bPostcooler)
        {
            bPostcooler = false;
            bool bEBA_COOL = false;
            bool bEBA_REV = false;
            if (!HasEBA_COOL(ref bEBA_COOL) ||
                !HasEBA_REV(ref bEBA_REV))
            {
                return false;
            }
            bPostcooler = bEBA_COOL || bEBA_REV;
            return true;
        }
        public bool HasKWout()
        {
            ushort nRegister = 40023;
            short nKWout = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nKWout, !MODBUS_MASTER) &&
                    nKWout == 1;
        }

        public bool HasIBA(ref bool bIBA)
        {
            bIBA = false;
            // Same register as HasKWout: 1 there means KWout, and 2 here means IBA.
            ushort nRegister = 40023;
            short nIBA = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nIBA, !MODBUS_MASTER))
            {
                return false;
            }
            bIBA = nIBA == 2;
            return true;
        }

        public bool HasEBA(ref bool bEBA)
        {
            bEBA = false;
            ushort nRegister = 40550;
            short nEBA = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nEBA, !MODBUS_MASTER, true))
            {
                return false;
            }
            // 40550 holds a coded value; each Has... method tests its own subset of that code.
            bEBA = (nEBA == 1) || (nEBA == 3) || (nEBA == 8);
            return true;
        }
        public bool HasIBA_REV(ref bool bIBA_REV)
        {
            bIBA_REV = false;
            // Boards other than TAC7 succeed with false and read nothing.
            if (GetTypeCB() == TYPE_CB.TAC7)
            {
                ushort nRegister = 42420;
                short nIBA_REV = -2;
                if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nIBA_REV, !MODBUS_MASTER, true))
                {
                    return false;
                }
                bIBA_REV = nIBA_REV == 2;
            }
            return true;
        }
        public bool HasEBA_REV(ref bool bEBA_REV)
        {
            bEBA_REV = false;
            // Non-TAC7 boards use codes 4 or 9 in 40550; TAC7 treats any positive value in 42420
            // as present.
            if (GetTypeCB() != TYPE_CB.TAC7)
            {
                ushort nRegister = 40550;
                short nEBA_REV = -2;
                if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nEBA_REV, !MODBUS_MASTER, true))
                {
                    return false;
                }
                bEBA_REV = (nEBA_REV == 4) || (nEBA_REV == 9);
            }
            else
            {
                ushort nRegister = 42420;
                short nEBA_REV = -2;
                if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nEBA_REV, !MODBUS_MASTER, true))
                {
                    return false;
                }
                bEBA_REV = nEBA_REV >= 1;
            }
            return true;
        }
        public bool HasEBA_COOL(ref bool bEBA_COOL)
        {
            bEBA_COOL = false;
            ushort nRegister = 40550;
            short nEBA_COOL = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nEBA_COOL, !MODBUS_MASTER, true))
            {
                return false;
            }
            // Codes overlap between the methods: 3 counts as both EBA and EBA_COOL, 6 as EBA_COOL
            // and KWext, and 11 as EBA_COOL and KWext10.
            bEBA_COOL = (nEBA_COOL == 2) || (nEBA_COOL == 3) || (nEBA_COOL == 6) || (nEBA_COOL == 11);
            return true;
        }
        public bool HasKWext(ref bool bKWext)
        {
            bKWext = false;
            ushort nRegister = 40550;
            short nKWext = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nKWext, !MODBUS_MASTER, true))
            {
                return false;
            }
            bKWext = nKWext == 5 || nKWext == 6;
            return true;
        }
        public bool HasKWext10(ref bool bKWext10)
        {
            bKWext10 = false;
            ushort nRegister = 40550;
            short nKWext10 = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nKWext10, !MODBUS_MASTER, true))
            {
                return false;
            }
            bKWext10 = nKWext10 == 10 || nKWext10 == 11;
            return true;
        }

        public bool IsFlat(ref bool bFlat)
        {
            bFlat = false;
            ushort nRegister = 40560;
            short nFlat = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nFlat, !MODBUS_MASTER, true))
            {
                return false;
            }
            // Values 0 and 1 count as not flat.
            bFlat = (nFlat > 1);
            return true;
        }

        public int GetSetpointFanUnit(short nFanNum)
        {
            // no:40126 ex:40127. 0=Flow illisible, 1=Pression(Pa), 2=VoltageEx(U), 3=%,  4=l/s
            short nDummy = -1;
            // Fan 1 reads 40126 and fan 3 reads 40127. Any other fan number, or a miss, returns
            // -1.
            if (nFanNum == 1 && GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40126, ref nDummy, !MODBUS_MASTER))
            {
                return nDummy;
            }
            else if (nFanNum == 3 && GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40127, ref nDummy, !MODBUS_MASTER))
            {
                return nDummy;
            }
            return -1;
        }
        public bool GetFlowUnit(ref string sFlowUnit)
        {
            // Defaults to %; false only when 40585 has not been read. The SF and BF checks return
            // early with %.
            sFlowUnit = "%";
            ushort nRegister = 40028; // SF
            short nSF = -2;
            // SF = 1 forces % and returns true before any other register is consulted.
            if (GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSF, !MODBUS_MASTER) && nSF == 1)
            {
                return true;
            }
            if (BW)
            {
                nRegister = 40031; // BF
                short nBF = -2;
                if (GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nBF, !MODBUS_MASTER) && nBF == 0)
                {
                    return true;
                }
            }

            nRegister = 40585;
            short nUnit = -2;
            // Only this register can make the method fail.
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nUnit, !MODBUS_MASTER, true))
            {
                return false;
            }
            // 1 gives l/s; any other value, including 0, gives m³/h.
            if (nUnit == 1) { sFlowUnit = "l/s"; }
            else { sFlowUnit = "m³/h"; }
            return true;
        }

        public string GetFlowSetpointUnit(short nFan)
        {
            // Reads 40108; when that reads OFF, the set mode from 40426 is used instead.
            OPERATING_MODE operationMode = GetOperatingMode();
            if (operationMode == OPERATING_MODE.OFF)
            {
                GetOperatingModeSet(ref operationMode);
            }
            // In CP modes the unit follows the flow unit, but only for the fan that the setpoint
            // owner drives.
            if ((operationMode == OPERATING_MODE.CPs ||
                operationMode == OPERATING_MODE.CPf) &&
                ((GetSetpointOwner() == 0 && nFan == 3) || // remote, user
                (GetSetpointOwner() == 1 && nFan == 1))) // local, installer
            {
                string sFlowUnit = "";
                GetFlowUnit(ref sFlowUnit);
                return sFlowUnit;
            }

            // Codes in 40055: 0 is m³/h, 1 is Pa, 2 is Pa or V depending on the sensor, 3 is %, 4
            // is l/s. Other values and a miss give an empty string.
            ushort nRegister = 40055;
            short nDummy = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nDummy, !MODBUS_MASTER))
            {
                return "";
            }

            // type of constant airflow
            if (nDummy == 0)
            {
                return "m³/h";
            }
            else if (nDummy == 1)
            {
                return "Pa";
            }
            else if (nDummy == 2)
            {
                // check sensor type
                nDummy = -2;
                // A missing 40611 reads as 0, which gives V.
                GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40611, ref nDummy, !MODBUS_MASTER, true);
                return nDummy != 0 ? "Pa" : "V";
            }
            else if (nDummy == 3)
            {
                return "%";
            }
            else if (nDummy == 4)
            {
                return "l/s";
            }
            return "";
        }

        public double GetComfortSetpointT()
        {
            ushort nRegister = 40059;
            short nSP = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSP, !MODBUS_MASTER);
            return nSP / 10.0;
        }

        public short GetComfortReference() // % of the current max speed
        {
            ushort nRegister = 40102;
            short nSP = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSP, !MODBUS_MASTER);
            return nSP;
        }

        public short GetSpeedRX()
        {
            // speed RX
            ushort nRegister = 40189;
            short nSpeedRX = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSpeedRX, !MODBUS_MASTER);
            return nSpeedRX;
        }

        public short GetSpeedSetPointRX()
        {
            // set point speed in % (applying Max PWM)
            ushort nRegister = 40092;
            short nSpeedSPRX = -2;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSpeedSPRX, !MODBUS_MASTER);
            return nSpeedSPRX;
        }

        public bool GetQFans(ref short nQFans)
        {
            ushort nRegister = 40423;
            nQFans = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nQFans, !MODBUS_MASTER, true);
        }

        public bool GetLastIndexAlarmLogged(ref short nValue)
        {
            ushort nRegister = 40340;
            nValue = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValue, !MODBUS_MASTER, true);
        }

        public ushort GetRegisterHeatSP()
        {
            return 40425;
        }

        public bool GetHeatSP(ref double dSP)
        {
            dSP = 0;
            ushort nRegister = GetRegisterHeatSP();
            short nSP = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSP, !MODBUS_MASTER, true))
            {
                return false;
            }
            dSP = nSP / 10.0;
            return true;
        }

        public void SetHeatSP(double dValue)
        {
            // For example, 21.5 is stored as 215; SetCoolSP and SetFreecoolSP use the same tenths
            // scaling.
            WriteValueToControlBoard((int)(dValue * 10), 40425, false);
        }
        public void SetCoolSP(double dValue)
        {
            // set point CA ++
            WriteValueToControlBoard((int)(dValue * 10), 40447, false);
        }
        public void SetFreecoolSP(double dValue)
        {
            // set set point FC ++
            WriteValueToControlBoard((int)(dValue * 10), 40454, false);
        }
        public ushort GetRegisterCoolSP()
        {
            return 40447;
        }
        public bool GetCoolSP(ref double dSP)
        {
            // get set point CA ++
            dSP = 0;
            ushort nRegister = GetRegisterCoolSP();
            short nSP = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSP, !MODBUS_MASTER, true))
            {
                return false;
            }
            dSP = nSP / 10.0;
            return true;
        }

        public bool GetFreecoolingT(ref double dSP)
        {
            // get set point FC ++
            dSP = 0;
            ushort nRegister = 40454;
            short nSP = -2;
            if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nSP, !MODBUS_MASTER, true))
            {
                return false;
            }
            dSP = nSP / 10.0;
            return true;
        }
        public int AccessCode(short nLevel)
        {
            // Levels 0, 1 and 2 read 40547, 40575 and 40576, the three registers SetSimMode keeps
            // across reloads. Any other level returns -2 without reading.
            short nAccess = -2;
            if (nLevel == 0 && !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40547, ref nAccess, !MODBUS_MASTER, true))
            {
                return -1;
            }
            if (nLevel == 1 && !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40575, ref nAccess, !MODBUS_MASTER, true))
            {
                return -1;
            }
            if (nLevel == 2 && !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40576, ref nAccess, !MODBUS_MASTER, true))
            {
                return -1;
            }
            return nAccess;
        }

        public bool GetBypassPosCmd(ref short nPos)
        {
            ushort nRegister = 40258;
            nPos = -2;
            return GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nPos, !MODBUS_MASTER, true);
        }
        public void GetFanInfo(short nFan, ref short nFlow, ref short nPa, ref short nPWM, ref short nRPM)
        {
            // Fan 1 uses 40065..40068 and other fans 40073..40076, holding flow, Pa, PWM and RPM
            // in that order.
            int nRegister = (nFan == 1) ? 40065 : 40073;
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)nRegister, ref nFlow, !MODBUS_MASTER);
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nRegister + 1), ref nPa, !MODBUS_MASTER);
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nRegister + 2), ref nPWM, !MODBUS_MASTER);
            GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), (ushort)(nRegister + 3), ref nRPM, !MODBUS_MASTER);
            bool bIsInt = false;
            // Flow is divided by the airflow factor and truncated; outside simulation that factor
            // is 1.
            nFlow = (short)(nFlow / GetMeasuredUnitFactorConversion(VALUE_TYPE.AIRFLOW, ref bIsInt));
        }
        public virtual void ResetTimeout()
        {
            // The same clearing as EndCom, but the link stays open and the write queue is kept.
            m_mapRegisterToTimeRead.Clear();
            m_mapRegisterToTimeWrite.Clear();
            m_mapRegisterToValueWriteLast.Clear();
            m_mapRegisterToValueWrite.Clear();
            m_mapRegisterToRetryRead.Clear();
            m_mapRegisterToRetryWrite.Clear();
            m_nIndexGroupToRead = 0;
            ResetGroupToRead();
        }

        /// <summary>
        /// Splits m_arRegToSave into runs of consecutive registers, at most 120 registers long, for
        /// bulk reads. A 32-bit register counts as two. The list is expected to be in ascending
        /// order.
        /// </summary>
        protected virtual void BuildRegistersListToSave()
        {
            m_arRegToSaveStart = new List<ushort>();
            m_arRegToSaveEnd = new List<ushort>();
            short i = 0;
            while (i < m_arRegToSave.Count)
            {
                short nStart = -1;
                short nEnd = 0;
                short nFirstI = i;

                while (i < m_arRegToSave.Count)
                {
                    if (nStart == -1)
                    {
                        nStart = i;
                    }
                    nEnd = i;
                    // After a 32-bit register the next one is expected 2 higher, e.g. 40020
                    // (32-bit) followed by 40022 counts as continuous.
                    if (i > nFirstI && m_arRegToSave[i - 1] != m_arRegToSave[i] - (!m_mapRegisterToType.ContainsKey(m_arRegToSave[i - 1]) ? 1 : 2))
                    {
                        // if registers are not continuous
                        nEnd--;
                        // nEnd stepped back to the last register of the run and i was not
                        // advanced, so the register that broke the run starts the next one.
                        break;
                    }
                    else if (m_arRegToSave[nEnd] - m_arRegToSave[nStart] + 1 >= 120) // max 120 registers per query
                    {
                        i++;
                        break;
                    }
                    i++;
                }
                // Every run has at least one register, since the inner loop sets nStart and nEnd
                // on its first pass.
                m_arRegToSaveStart.Add(m_arRegToSave[nStart]);
                m_arRegToSaveEnd.Add(m_arRegToSave[nEnd]);
            }
        }
        public TYPE_CB GetTypeCB()
        {
            // IDs 26003 and 26004, like any other unlisted value, give UNDEFINED.
            if (m_nCIDFromBoard == 26000)
            {
                return TYPE_CB.TAC5_DG;
            }
            else if (m_nCIDFromBoard == 26001)
            {
                return TYPE_CB.TAC5_DT;
            }
            else if (m_nCIDFromBoard == 26002)
            {
                return TYPE_CB.TAC5_DM;
            }
            else if (m_nCIDFromBoard == 26005)
            {
                return TYPE_CB.TAC5_DR;
            }
            else if (m_nCIDFromBoard == 26006)
            {
                return TYPE_CB.TAC6;
            }
            else if (m_nCIDFromBoard == 26007)
            {
                return TYPE_CB.TAC7;
            }
            return TYPE_CB.UNDEFINED;
        }
        public bool SaveRegisters(string sFile)
        {
            StreamWriter sw = null;
            try
            { //Pass the filepath and filename to the StreamWriter Constructor
                // An existing file is overwritten from the start.
                if (File.Exists(sFile))
                {
                    sw = new StreamWriter(sFile, false);
                }
                else
                {
                    // Creates the application folder, not the folder of sFile.
                    Directory.CreateDirectory(m_sDirApp);
                    sw = File.CreateText(sFile);
                }
                // The runs are rebuilt from the current save list on every call.
                BuildRegistersListToSave();
                string sVersion = string.Format("{0}.{1}.{2}.{3}", m_zalleTo.VER_MAJ, m_zalleTo.VER_MIN, m_zalleTo.VER_REV, m_zalleTo.VER_BUILD);
                // The header written next does not zero-pad its time parts, e.g. 9:05:03 appears
                // as 9:5:3.
                string sSN = m_zalleTo.GetSerialNumberFromRegistersCB();
                // The header line gives the serial, the version and the local time; each row after
                // it is register;description;value.
                sw.WriteLine("SN;{0};VS;{1};{2}/{3}/{4} {5}:{6}:{7}", sSN, sVersion, DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                ushort nSR, nR;
                ushort nSlaveAddr = (ushort)Convert.ToInt32(m_sModbusAddress);
                short nQR;
                short nValue = 0, nValueBis = 0;
                int nRealValue;
                for (short i = 0; m_arRegToSaveStart != null && i < m_arRegToSaveStart.Count; i++)
                {
                    nSR = m_arRegToSaveStart[i];
                    nQR = (short)(m_arRegToSaveEnd[i] - nSR + 1);
                    for (short j = 0; j < nQR; j++)
                    {
                        nR = (ushort)(nSR + j);
                        // Registers not yet received are skipped, so the number of rows depends on
                        // what has arrived.
                        if (!GetRegisterValueReceived(nSlaveAddr, nR, ref nValue, !MODBUS_MASTER))
                        {
                            continue;
                        }
                        if (m_mapRegisterToType.ContainsKey(nR))
                        {
                            // A 32-bit register uses the next slot as its high word, so that slot
                            // is skipped.
                            j++;
                            if (!GetRegisterValueReceived(nSlaveAddr, (ushort)(nR + 1), ref nValueBis, !MODBUS_MASTER))
                            {
                                // If the high word is missing, the whole pair is skipped.
                                continue;
                            }
                            nRealValue = (ushort)nValue + ((ushort)nValueBis << 16);
                        }
                        else
                        {
                            nRealValue = nValue;
                        }
                        // 32-bit rows combine the words as unsigned, e.g. low 1 and high 2 give
                        // 131073.
                        sw.WriteLine("{0};{1};{2}", nR, m_mapRegisterToDesc[nR], nRealValue);
                    }
                }
                sw.Close();
            }
            catch (Exception e)
            {
                // Any failure, including a missing description, is reported on the console, and
                // the file is closed.
                Console.WriteLine("The file could not be written:");
                Console.WriteLine(e.Message);
                if (sw != null)
                {
                    sw.Close();
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the divisor from raw register value to display value: 10 for tenths, 100 / Vmax
        /// for Pa, 24 for days from hours. In simulation only, % and l/s airflow are scaled as
        /// well, e.g. max 500 with % -&gt; 5. Otherwise it returns 1.
        /// </summary>
        public double GetMeasuredUnitFactorConversion(VALUE_TYPE valueType, ref bool bInteger)
        {
            bInteger = true;
            double dFactorConvert = 1;
            // The first matching branch wins, so a setpoint in V never reaches the Pa test. In
            // these first two branches GetFlowSetpointUnit is consulted only for the setpoint
            // types and PRESSURE_CP, which uses fan 3.
            if (valueType == VALUE_TYPE.TEMPERATURE ||
                valueType == VALUE_TYPE.VOLT ||
                valueType == VALUE_TYPE.TENTH_RPM ||
                ((valueType == VALUE_TYPE.FAN_SETPOINT_SUP ||
                valueType == VALUE_TYPE.FAN_SETPOINT_EXH) && GetFlowSetpointUnit(valueType == VALUE_TYPE.FAN_SETPOINT_SUP ? (short)1 : (short)3) == "V"))
            {
                bInteger = false;
                dFactorConvert = 10.0;
            }
            else if ((valueType == VALUE_TYPE.PRESSURE_CP ||
                        valueType == VALUE_TYPE.FAN_SETPOINT_SUP ||
                        valueType == VALUE_TYPE.FAN_SETPOINT_EXH) &&
                        GetFlowSetpointUnit(valueType == VALUE_TYPE.FAN_SETPOINT_SUP ? (short)1 : (short)3) == "Pa")
            {
                bInteger = false;
                ushort nRegister = 43003;
                short nVmax = -2;
                if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nVmax, !MODBUS_MASTER))
                {
                    // A missing 43003 comes back 0 from the getter and is replaced by 500.
                    nVmax = 500;
                }
                // 100 / Vmax with Vmax = 500 gives 0.2. A raw 0 from 43003 would give infinity.
                dFactorConvert = 100 / (double)nVmax;
            }
            else if (valueType == VALUE_TYPE.DAY_FROM_HOURS)
            {
                dFactorConvert = 24.0;
            }
            else if (m_bSimMode == true)
            {
                if (valueType == VALUE_TYPE.AIRFLOW ||
                    (valueType == VALUE_TYPE.FAN_SETPOINT_SUP ||
                    valueType == VALUE_TYPE.FAN_SETPOINT_EXH))
                {
                    string sUnit = GetFlowSetpointUnit(valueType == VALUE_TYPE.FAN_SETPOINT_SUP ? (short)1 : (short)3);
                    // For AIRFLOW, GetFlowUnit overwrites sUnit with the flow unit; for setpoints
                    // the setpoint unit from the line above is kept.
                    if ((valueType == VALUE_TYPE.AIRFLOW && GetFlowUnit(ref sUnit) ||
                        (valueType == VALUE_TYPE.FAN_SETPOINT_SUP || valueType == VALUE_TYPE.FAN_SETPOINT_EXH)))
                    {
                        if (sUnit == "%")
                        {
                            dFactorConvert = m_nMaxAirflow / 100.0;
                        }
                        else if (sUnit == "l/s")
                        {
                            // 1 / 0.277778 is about 3.6, so a raw 360 divides to about 100.
                            dFactorConvert = 1 / 0.277778;
                        }
                    }
                }
            }

            return dFactorConvert;
        }
        public int ConvertExpressionToDataValue(string sEditedValue, VALUE_TYPE valueType)
        {
            bool bInteger = false;
            // Multiplies by the same divisor that ConvertDataValueToExpression divides by, then
            // truncates: "21.57" with factor 10 gives 215.
            double dUnitFactor = GetMeasuredUnitFactorConversion(valueType, ref bInteger);
            // Accepts either ',' or '.' as the decimal mark, e.g. "21,5" * 10 -> 215.
            return (int)(Convert.ToDouble(sEditedValue.Replace(",", ".").Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator)) * dUnitFactor);
        }
        public string ConvertDataValueToExpression(VALUE_TYPE valueType, int nValue)
        {
            bool bInteger = false;
            double dUnitFactor = GetMeasuredUnitFactorConversion(valueType, ref bInteger);
            // A divisor of 1 prints the raw integer.
            if (dUnitFactor == 1)
            {
                return string.Format("{0}", nValue);
            }
            // Integer results round half up, e.g. 36 h as DAY_FROM_HOURS gives 2. Other results
            // show one decimal, e.g. 215 with factor 10 gives 21.5, in the current culture's
            // format.
            return bInteger ? string.Format("{0}", (int)(nValue / dUnitFactor + 0.5)) : string.Format("{0:0.0}", nValue / dUnitFactor);
        }
        /// <summary>
        /// .bin is a list of 4-byte big-endian (register, value) records. .csv is a parser for
        /// exported histories that detects its layout from the first lines.
        /// </summary>
        public bool LoadParSim(string sFile)
        {
            // The test is case-insensitive and needs the extension at the very end of the name.
            if (sFile.ToLower().LastIndexOf(".bin") == sFile.Length - 4)
            {
                // FileShare.None makes the open fail while another handle has the file.
                using (FileStream inFile = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    while (true)
                    {
                        byte[] readByte = new byte[4];
                        // A trailing record of fewer than 4 bytes ends the load and is ignored.
                        if (inFile.Read(readByte, 0, readByte.Length) != readByte.Length)
                        {
                            break;
                        }
                        // Big-endian: bytes 9C 54 00 05 give register 40020 with value 5.
                        ushort nReg = (ushort)((readByte[0] << 8) + readByte[1]);
                        ushort nVal = (ushort)((readByte[2] << 8) + readByte[3]);
                        if (m_mapRegisterToValueSim.ContainsKey(nReg))
                        {
                            m_mapRegisterToValueSim[nReg] = nVal;
                        }
                        else
                        {
                            m_mapRegisterToValueSim.Add(nReg, nVal);
                        }
                        // Only the low register of a listed 32-bit pair is flagged; its high word
                        // arrives as its own record.
                        if (Is32bitsRegister(nReg))
                        {
                            m_mapRegisterToValueSim32[nReg] = true;
                        }
                    }
                }
            }
            else if (sFile.ToLower().LastIndexOf(".csv") == sFile.Length - 4)
            {
                StreamReader sr = null;
                try
                {
                    //Pass the file path and file name to the StreamReader constructor
                    sr = File.OpenText(sFile);
                    char[] delimiterChars = { ';' };
                    char[] delimiterLine = { ' ' };
                    // Column index of the value. It changes to 1 once a timestamp line switches
                    // the layout.
                    short nSource = 2; // 1=simu.dat 2=History ScopeExpert
                    // Layout state: 2 means still detecting, 3 the timestamp layout, and 4 a
                    // header layout whose rows carry a time in field 4.
                    short nStage = 2;
                    if (nStage == 2)
                    {
                        delimiterChars[0] = ';';
                    }
                    string[] splitLineTime = null;
                    bool bValidTime = false;
                    bool bCanCountLine = true;
                    bool bHasValue = false;
                    while (sr.Peek() >= 0)
                    {
                        string sLine = sr.ReadLine();
                        string[] splitLine = sLine.Split(delimiterChars);
                        // bCanCountLine is cleared on the first line, so in practice this block
                        // runs only while nStage is still 2.
                        if ((nStage == 2 || bCanCountLine))
                        {
                            bCanCountLine = false;
                            // A line with exactly two fields is taken as a value line.
                            bHasValue |= splitLine.Length == 2;
                            // Exactly two dots, all before the first colon, mark a timestamp line;
                            // it is kept in splitLineTime and not imported.
                            if (sLine.Count(x => x == '.') == 2) // scopeX or scope expert
                            {
                                if (sLine.Count(x => x == ':') >= 1 && sLine.LastIndexOf('.') < sLine.IndexOf(':')) // scopeX
                                {
                                    splitLineTime = sLine.Trim().Split(delimiterLine);
                                    bValidTime = splitLineTime.Length >= 2;
                                    if (nStage == 2)
                                    {
                                        delimiterChars[0] = ';'; nSource = 1; nStage = 3;
                                        bHasValue = true;
                                    }
                                    // The last space-separated token must end with ';', which is
                                    // then trimmed off.
                                    if (!bValidTime || splitLineTime[splitLineTime.Length - 1].IndexOf(';') != splitLineTime[splitLineTime.Length - 1].Length - 1)
                                    {
                                        continue; // invalid line
                                    }
                                    splitLineTime[splitLineTime.Length - 1] = splitLineTime[splitLineTime.Length - 1].Substring(0, splitLineTime[splitLineTime.Length - 1].Length - 1);
                                    continue;
                                }
                            }
                            if (nStage == 2 && !bHasValue) // scope expert (header, no value)
                            {
                                nStage = 4; // import scope expert
                                continue;
                            }
                            // Lines are skipped until a valid timestamp has been seen.
                            if (!bValidTime)
                            {
                                continue;
                            }
                        }
                        // In the other layouts a data row needs at least 5 fields, the fifth
                        // holding the time.
                        if (nStage != 3 && bHasValue)
                        {
                            bCanCountLine = false;
                            if (splitLine.Length < 5)
                            {
                                continue;
                            }
                            splitLineTime = splitLine[4].Split(delimiterLine);
                        }
                        ushort nReg = 0;
                        int nVal = 0;
                        try
                        {
                            nReg = (ushort)Convert.ToInt32(splitLine[0]);
                            // An empty value cell counts as 0. A bad number throws FormatException
                            // and the row is skipped.
                            nVal = splitLine[nSource] == "" ? 0 : Convert.ToInt32(splitLine[nSource]);

                            // import all registers
                            bool b32 = ((nVal >> 16) & 65535) != 0;
                            SetSimValue(nReg, nVal, b32);
                        }
                        catch (FormatException)
                        {
                            continue;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("The file could not be read:");
                    Console.WriteLine(e.Message);
                    // Besides the console, the error is shown in a message box and the load stops
                    // with false; rows already imported stay in the image.
                    MessageBox.Show(e.Message);
                    return false;
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Stores the low word at nReg and, for b32, the high word at nReg + 1. bFromUser mirrors
        /// linked control registers so that options which exclude each other stay exclusive. Those
        /// branches index entries directly, so they throw if the entry is missing.
        /// </summary>
        public void SetSimValue(ushort nReg, int nValue, bool b32, bool bFromUser = false)
        {
            // For example, -1 splits into low 65535 and high 65535.
            ushort nLow = (ushort)(nValue & 65535);
            ushort nHigh = (ushort)((nValue >> 16) & 65535);
            if (m_mapRegisterToValueSim.ContainsKey(nReg))
            {
                m_mapRegisterToValueSim[nReg] = nLow;
            }
            else
            {
                m_mapRegisterToValueSim.Add(nReg, nLow);
            }
            // Without b32, an existing 32-bit flag and high word stay as they were.
            if (b32)
            {
                m_mapRegisterToValueSim32[nReg] = true;
                if (m_mapRegisterToValueSim.ContainsKey((ushort)(nReg + 1)))
                {
                    m_mapRegisterToValueSim[(ushort)(nReg + 1)] = nHigh;
                }
                else
                {
                    m_mapRegisterToValueSim.Add((ushort)(nReg + 1), nHigh);
                }
            }
            if (bFromUser)
            {
                // 40602 selects at most one of 42423 and 42417: 0 clears both, 1 sets 42423 and 2
                // sets 42417.
                if (nReg == 40602 && nValue == 0)
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[42423] = 0;
                    m_mapRegisterToValueSim[42417] = 0;
                }
                else if (nReg == 40602 && nValue == 1)
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[42423] = 1;
                    m_mapRegisterToValueSim[42417] = 0;
                }
                else if (nReg == 40602 && nValue == 2)
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[42423] = 0;
                    m_mapRegisterToValueSim[42417] = 1;
                }
                else if (nReg == 40603 && nValue == 0)
                {
                    // OSP TU fan control
                    m_mapRegisterToValueSim[42426] = (ushort)(m_mapRegisterToValueSim[42426] > 2 ? m_mapRegisterToValueSim[42426] : 0);
                    // 40603 = 0 clears 42426 unless it holds a value above 2, and clears 42410
                    // only if it was 1.
                    m_mapRegisterToValueSim[42410] = (ushort)(m_mapRegisterToValueSim[42410] != 1 ? m_mapRegisterToValueSim[42410] : 0);
                }
                else if (nReg == 40603 && nValue == 1)
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[42426] = 1;
                    m_mapRegisterToValueSim[42410] = (ushort)(m_mapRegisterToValueSim[42410] != 1 ? m_mapRegisterToValueSim[42410] : 0);
                }
                else if (nReg == 40603 && nValue == 2)
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[42426] = (ushort)(m_mapRegisterToValueSim[42426] > 2 ? m_mapRegisterToValueSim[42426] : 0);
                    m_mapRegisterToValueSim[42410] = 1;
                }
                else if (nReg == 42423 && nValue == 0)
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[40602] = (ushort)(m_mapRegisterToValueSim[40602] != 1 ? m_mapRegisterToValueSim[40602] : 0);
                }
                else if (nReg == 42423 && nValue == 1)
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[40602] = 1;
                    // Setting a linked register to 1 points 40602 at it. Setting it back to 0
                    // clears 40602 only while 40602 still points at that register.
                    m_mapRegisterToValueSim[42417] = 0;
                }
                else if (nReg == 42417 && nValue == 0)
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[40602] = (ushort)(m_mapRegisterToValueSim[40602] != 2 ? m_mapRegisterToValueSim[40602] : 0);
                }
                else if (nReg == 42417 && nValue == 1)
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[40602] = 2;
                    m_mapRegisterToValueSim[42423] = 0;
                }
                else if (nReg == 42426 && (nValue != 1 && nValue != 2))
                {
                    // OSP TU fan control
                    m_mapRegisterToValueSim[40603] = (ushort)(m_mapRegisterToValueSim[40603] != 1 ? m_mapRegisterToValueSim[40603] : 0);
                }
                else if (nReg == 42426 && (nValue == 1 || nValue == 2))
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[40603] = 1;
                    m_mapRegisterToValueSim[42410] = 0;
                }
                else if (nReg == 42410 && nValue != 1)
                {
                    // OSP TU fan control
                    m_mapRegisterToValueSim[40603] = (ushort)(m_mapRegisterToValueSim[40603] != 2 ? m_mapRegisterToValueSim[40603] : 0);
                }
                else if (nReg == 42410 && nValue == 1)
                {
                    // OSP TU unit control
                    m_mapRegisterToValueSim[40603] = 2;
                    m_mapRegisterToValueSim[42426] = 0;
                }
                else if (nReg == 42414 && nValue == 1)
                {
                    // OSP TU alarms
                    m_mapRegisterToValueSim[42420] = 0;
                    // 42414, 42420, 42406 and 42407: setting any one of them to 1 clears the other
                    // three, so at most one is 1.
                    m_mapRegisterToValueSim[42406] = 0;
                    m_mapRegisterToValueSim[42407] = 0;
                }
                else if (nReg == 42420 && nValue == 1)
                {
                    // OSP TU alarms
                    m_mapRegisterToValueSim[42414] = 0;
                    m_mapRegisterToValueSim[42406] = 0;
                    m_mapRegisterToValueSim[42407] = 0;
                }
                else if (nReg == 42406 && nValue == 1)
                {
                    // OSP TU alarms
                    m_mapRegisterToValueSim[42420] = 0;
                    m_mapRegisterToValueSim[42414] = 0;
                    m_mapRegisterToValueSim[42407] = 0;
                }
                else if (nReg == 42407 && nValue == 1)
                {
                    // OSP TU alarms
                    m_mapRegisterToValueSim[42420] = 0;
                    m_mapRegisterToValueSim[42406] = 0;
                    m_mapRegisterToValueSim[42414] = 0;
                }
            }
        }
        public bool IsSimValue32(ushort nReg)
        {
            return m_mapRegisterToValueSim32.ContainsKey(nReg) && m_mapRegisterToValueSim32[nReg] == true;
        }
        public int GetSimValue(ushort nReg)
        {
            int nRealValue = 0;
            ushort nRealValueLow = 0;
            // A register absent from the image reads as 0.
            if (m_mapRegisterToValueSim.ContainsKey(nReg))
            {
                nRealValueLow = m_mapRegisterToValueSim[nReg];
            }
            bool b32 = false;
            if (m_mapRegisterToValueSim32.ContainsKey(nReg))
            {
                b32 = m_mapRegisterToValueSim32[nReg];
            }
            if (b32 == false)
            {
                nRealValue = nRealValueLow;
            }
            else
            {
                ushort nRealValueHigh = 0;
                if (m_mapRegisterToValueSim.ContainsKey((ushort)(nReg + 1)))
                {
                    nRealValueHigh = m_mapRegisterToValueSim[(ushort)(nReg + 1)];
                }
                // Low word + (high << 16), e.g. 1 and 2 -> 131073. Only registers flagged in the
                // 32-bit map are combined.
                nRealValue = nRealValueLow + (nRealValueHigh << 16);
            }
            return nRealValue;
        }
        /// <summary>
        /// Derives the read-back registers from the configuration registers so the simulation
        /// behaves like a board. It also writes the clock, with Monday = 0 through Sunday = 6.
        /// </summary>
        private void AdaptSimPar()
        {
            if (!m_bSimMode)
            {
                return;
            }

            // simu ON
            SetSimValue(40250, 0, false);
            SetSimValue(40251, 0, false);
            SetSimValue(40252, 0, false);
            // 40020 mirrors the 32-bit REC type held at 40600/40601.
            SetSimValue(40020, GetSimValue(40600), true);
            SetSimValue(40022, GetSimValue(40602), false);
            SetSimValue(40023, GetSimValue(40603), false);
            SetSimValue(40024, GetSimValue(40604), false);
            SetSimValue(40025, GetSimValue(40605), false);
            // Overwrites the 40025 value set on the line above; only this value takes effect. The
            // same holds for 40027 two lines below.
            SetSimValue(40025, GetSimValue(40621) == 1 && (GetSimValue(40622) == 0 || GetSimValue(40622) == 3) ? 1 : 0, false);
            SetSimValue(40027, GetSimValue(40606) > 0 ? 1 : 0, false);
            SetSimValue(40027, GetSimValue(40621) == 2 ? 1 : 0, false);
            SetSimValue(40028, GetSimValue(40608), false);
            SetSimValue(40030, GetSimValue(40606), false);
            SetSimValue(40031, GetSimValue(40607), false);

            // Recu/CWHC infos
            SetSimValue(40125, GetSimValue(40621), false);

            // fan setpoint type
            string sFlowUnit = GetFlowSetpointUnit(1);
            // Setpoint unit codes written to 40126 and 40127: m³/h 0, Pa 1, V 2, % 3, l/s 4. An
            // empty unit leaves the register unchanged.
            if (sFlowUnit == "m³/h")
            {
                SetSimValue(40126, 0, false);
            }
            else if (sFlowUnit == "l/s")
            {
                SetSimValue(40126, 4, false);
            }
            else if (sFlowUnit == "%")
            {
                SetSimValue(40126, 3, false);
            }
            else if (sFlowUnit == "V")
            {
                SetSimValue(40126, 2, false);
            }
            else if (sFlowUnit == "Pa")
            {
                SetSimValue(40126, 1, false);
            }
            sFlowUnit = GetFlowSetpointUnit(3);
            if (sFlowUnit == "m³/h")
            {
                SetSimValue(40127, 0, false);
            }
            else if (sFlowUnit == "l/s")
            {
                SetSimValue(40127, 4, false);
            }
            else if (sFlowUnit == "%")
            {
                SetSimValue(40127, 3, false);
            }
            else if (sFlowUnit == "V")
            {
                SetSimValue(40127, 2, false);
            }
            else if (sFlowUnit == "Pa")
            {
                SetSimValue(40127, 1, false);
            }

            // merge VF and TQ modes in the same datapoint in sim mode
            if (GetSimValue(40426) == 1 && GetSimValue(40608) == 1)
            {
                SetSimValue(40426, 6, false);
            }
            else if (GetSimValue(40426) == 6 && GetSimValue(40608) == 0)
            {
                SetSimValue(40426, 1, false);
            }

            // setpoint in constant airflow operating mode
            if (GetSimValue(40608) == 0 && GetSimValue(40426) != 4)
            {
                // 40608 = 0 gives 0 or 4 depending on 40585, 40608 = 1 gives % (3), and mode 4 in
                // 40426 gives 2 in any case.
                SetSimValue(40055, GetSimValue(40585) == 0 ? 0 : 4, false); // m3/h or l/s
            }
            else if (GetSimValue(40608) == 1 && GetSimValue(40426) != 4)
            {
                SetSimValue(40055, 3, false); // %
            }
            else if (GetSimValue(40426) == 4)
            {
                SetSimValue(40055, 2, false); // V sensor
            }

            if (GetSimValue(40022) == 1 ||
                GetSimValue(40023) == 1 ||
                GetSimValue(40550) == 5 || GetSimValue(40550) == 6 || GetSimValue(40550) == 10 || GetSimValue(40550) == 11)
            {
                // Set to 1 here when any of these conditions holds, and not set back to 0 by this
                // method.
                SetSimValue(40532, 1, false); // KWx present
            }

            // update time
            SetSimValue(40400, DateTime.Now.Second, false);
            SetSimValue(40401, DateTime.Now.Minute, false);
            SetSimValue(40402, DateTime.Now.Hour, false);
            SetSimValue(40403, DateTime.Now.Day, false);
            SetSimValue(40404, DateTime.Now.Month, false);
            SetSimValue(40405, DateTime.Now.Year, false);
            // Monday, and any day not matched below, stays 0.
            int nDayWeek = 0;
            if (DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
            {
                nDayWeek = 1;
            }
            else if (DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
            {
                nDayWeek = 2;
            }
            else if (DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
            {
                nDayWeek = 3;
            }
            else if (DateTime.Now.DayOfWeek == DayOfWeek.Friday)
            {
                nDayWeek = 4;
            }
            else if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
            {
                nDayWeek = 5;
            }
            else if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
            {
                nDayWeek = 6;
            }
            SetSimValue(40406, nDayWeek, false);

            // force view in ScopeExpert
            SetSimValue(40087, 3, false);
        }

        public bool QuerryAlarmsLogged(bool bComRead)
        {
            ushort nAddress = (ushort)Convert.ToInt32(m_sModbusAddress);
            // With bComRead false, only the link's current values are copied, with no new request.
            if (bComRead == true)
            {
                // 45000 to 45489
                for (short nOffset = 0; nOffset < 500; nOffset += 100)
                {
                    // 490 registers in blocks of 100, the last block 90.
                    ReadModbusRegisters(nAddress, (ushort)(45000 + nOffset), (short)Math.Min(100, 45490 - (45000 + nOffset)));
                }
            }
            // Taken right after the requests are issued, not after their answers arrive.
            m_mapQuerryAlarmsLogged = m_modbus.GetValuesRange(nAddress, 45000, 490);
            return (m_mapQuerryAlarmsLogged != null);
        }
        public bool GetAlarmLoggedID(ref short nValue, short nIndex)
        {
            nValue = -2;
            // Log records are 7 registers each: ID, hour, minute, second, day, month, year, e.g.
            // record 2 starts at 45014.
            if (m_mapQuerryAlarmsLogged == null || !m_mapQuerryAlarmsLogged.ContainsKey(45000 + nIndex * 7))
            {
                // 490 registers hold 70 records, so nIndex runs 0..69. Index 70 would start at
                // 45490, outside the snapshot, and returns false.
                return false;
            }
            nValue = (short)m_mapQuerryAlarmsLogged[45000 + nIndex * 7];
            return true;
        }
        public bool GetAlarmLoggedHour(ref short nValue, short nIndex)
        {
            nValue = -2;
            if (m_mapQuerryAlarmsLogged == null || !m_mapQuerryAlarmsLogged.ContainsKey(45000 + 1 + nIndex * 7))
            {
                return false;
            }
            nValue = (short)m_mapQuerryAlarmsLogged[45000 + 1 + nIndex * 7];
            return true;
        }
        public bool GetAlarmLoggedMinute(ref short nValue, short nIndex)
        {
            nValue = -2;
            if (m_mapQuerryAlarmsLogged == null || !m_mapQuerryAlarmsLogged.ContainsKey(45000 + 2 + nIndex * 7))
            {
                return false;
            }
            nValue = (short)m_mapQuerryAlarmsLogged[45000 + 2 + nIndex * 7];
            return true;
        }
        public bool GetAlarmLoggedSecond(ref short nValue, short nIndex)
        {
            nValue = -2;
            if (m_mapQuerryAlarmsLogged == null || !m_mapQuerryAlarmsLogged.ContainsKey(45000 + 3 + nIndex * 7))
            {
                return false;
            }
            nValue = (short)m_mapQuerryAlarmsLogged[45000 + 3 + nIndex * 7];
            return true;
        }
        public bool GetAlarmLoggedDay(ref short nValue, short nIndex)
        {
            nValue = -2;
            if (m_mapQuerryAlarmsLogged == null || !m_mapQuerryAlarmsLogged.ContainsKey(45000 + 4 + nIndex * 7))
            {
                return false;
            }
            nValue = (short)m_mapQuerryAlarmsLogged[45000 + 4 + nIndex * 7];
            return true;
        }
        public bool GetAlarmLoggedMonth(ref short nValue, short nIndex)
        {
            nValue = -2;
            if (m_mapQuerryAlarmsLogged == null || !m_mapQuerryAlarmsLogged.ContainsKey(45000 + 5 + nIndex * 7))
            {
                return false;
            }
            nValue = (short)m_mapQuerryAlarmsLogged[45000 + 5 + nIndex * 7];
            return true;
        }
        public bool GetAlarmLoggedYear(ref short nValue, short nIndex)
        {
            nValue = -2;
            if (m_mapQuerryAlarmsLogged == null || !m_mapQuerryAlarmsLogged.ContainsKey(45000 + 6 + nIndex * 7))
            {
                return false;
            }
            nValue = (short)m_mapQuerryAlarmsLogged[45000 + 6 + nIndex * 7];
            return true;
        }
        /// <summary>
        /// Evaluates a flat expression by repeatedly reducing one operator and putting the result
        /// back into the string. '#n' reads register n or internal parameter n. Order: '+' first,
        /// then '*', then '/', '&amp;' ((char)233) and '|' for numbers, or comparisons for
        /// booleans. Returns EXP_ERROR_CODE on any failure; an empty expression gives 1 in boolean
        /// mode, else 0.
        /// </summary>
        public double ComputeExpression(string sExpression, bool bBoolean = false, double dUnitFactor = 0, VALUE_TYPE valueType = VALUE_TYPE.NONE, bool bCheckModbusRegister32 = true, List<ushort> arRegistersInExp = null, List<string> arInternalValueInExp = null)
        {
            if (sExpression == null || sExpression.Trim() == "")
            {
                return bBoolean ? 1 : 0;
            }
            sExpression = sExpression.Trim();
            // All spaces are removed, so "1 2" reads as 12.
            sExpression = sExpression.Replace(" ", "");
            // Two-character comparisons become one letter so that each operator is a single
            // character. The letters s, l and d must therefore not appear elsewhere in an
            // expression.
            sExpression = sExpression.Replace(">=", "s");
            sExpression = sExpression.Replace("<=", "l");
            sExpression = sExpression.Replace("!=", "d");

            // convert value to register units
            if (dUnitFactor == 0)
            {
                bool bInteger = false;
                // A dUnitFactor of 0 means derive it from valueType.
                dUnitFactor = GetMeasuredUnitFactorConversion(valueType, ref bInteger);
            }
            bool bIsReserved = false;
            string sLiteral = "";
            // Converts numeric literals from display units to register units, e.g. 21 with factor
            // 10 -> 210, the last literal too; a decimal part stays with its literal unless in
            // boolean mode. Digits following '#' are register IDs and are left alone.
            for (short i = 0; dUnitFactor != 1 && i <= sExpression.Length; i++)
            {
                char nDigit = i < sExpression.Length ? sExpression[i] : ' ';
                if (nDigit == '#')
                {
                    bIsReserved = true;
                }
                else if (nDigit == '0' || nDigit == '1' || nDigit == '2' || nDigit == '3' || nDigit == '4' || nDigit == '5' || nDigit == '6' || nDigit == '7' || nDigit == '8' || nDigit == '9' || (!bBoolean && sLiteral != "" && (nDigit == '.' || nDigit == ',')))
                {
                    if (!bIsReserved)
                    {
                        // Digits after '#' are skipped as part of a register ID or name. In
                        // boolean mode a '.' or ',' ends the literal.
                        sLiteral += nDigit.ToString();
                    }
                }
                else
                {
                    bIsReserved = false;
                    if (sLiteral != "")
                    {
                        string sBefore = sExpression.Substring(0, i - sLiteral.Length);
                        string sAfter = sExpression.Substring(i, sExpression.Length - i);
                        // Boolean mode keeps the literal as an integer; otherwise
                        // ConvertExpressionToDataValue scales and truncates it, e.g. 21.5 with
                        // factor 10 gives 215.
                        sLiteral = string.Format("{0}", bBoolean ? Convert.ToInt32(sLiteral) : ConvertExpressionToDataValue(sLiteral, valueType));
                        sExpression = string.Format("{0}{1}{2}", sBefore, sLiteral, sAfter);
                        // i jumps past the replaced text, which can differ in length from the
                        // original.
                        i = (short)(sBefore.Length + sLiteral.Length);
                        sLiteral = "";
                    }
                }
            }

            dUnitFactor = 1; // already taken into account

            // Subtraction is rewritten as adding a negative. The undo steps that follow keep a
            // sign that comes right after another operator.
            sExpression = sExpression.Replace("-", "+-");
            // For example, "5-3" becomes "5+-3", and "2*-3" goes to "2*+-3" and back to "2*-3".
            sExpression = sExpression.Replace("++-", "+-");
            sExpression = sExpression.Replace("*+-", "*-");
            sExpression = sExpression.Replace("/+-", "/-");
            sExpression = sExpression.Replace("=+-", "=-");
            sExpression = sExpression.Replace(">+-", ">-");
            sExpression = sExpression.Replace("<+-", "<-");
            sExpression = sExpression.Replace("s+-", "s-");
            sExpression = sExpression.Replace("l+-", "l-");
            sExpression = sExpression.Replace("d+-", "d-");
            // A leading "+-" left by a leading minus is cut back to "-".
            if (sExpression.IndexOf("+-") == 0)
            {
                sExpression = sExpression.Substring(1);
            }
            double dRes = 0;
            int nIndex = 0;
            // Each pass reduces one operator and splices its result back until no operator is
            // left. Trace for "2*3+4": '+' is found first, its left scan meets '*' and evaluates
            // "2*3" recursively, giving 6 + 4 = 10.
            while (nIndex >= 0 && dRes != EXP_ERROR_CODE)
            {
                int nRightIndexStart = 0;
                int nLeftIndexStart = 0;
                double dRight = 0;
                double dLeft = 0;

                nIndex = sExpression.IndexOf('+', 0);
                // An operator at position 0 is not reduced, e.g. a leading '+' stays part of the
                // operand text.
                if (nIndex > 0)
                {
                    // EXP_ERROR_CODE is 2^32 - 1 = 4294967295, and any result equal to it is
                    // treated as failure.
                    dRes = EXP_ERROR_CODE;
                    dLeft = ComputeOperand(sExpression, nIndex, ref nLeftIndexStart, true, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                    dRight = ComputeOperand(sExpression, nIndex, ref nRightIndexStart, false, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                    if (dLeft != EXP_ERROR_CODE && dRight != EXP_ERROR_CODE)
                    {
                        // Boolean '+' acts as an OR of non-zero values: 0 + 3 gives 1.
                        dRes = !bBoolean ? dLeft + dRight : (dLeft + dRight != 0 ? 1 : 0);
                    }
                    else
                    {
                        return EXP_ERROR_CODE;
                    }
                }
                else
                {
                    nIndex = sExpression.IndexOf('*', 0);
                    if (nIndex > 0)
                    {
                        dRes = EXP_ERROR_CODE;
                        dLeft = ComputeOperand(sExpression, nIndex, ref nLeftIndexStart, true, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                        dRight = ComputeOperand(sExpression, nIndex, ref nRightIndexStart, false, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                        if (dLeft != EXP_ERROR_CODE && dRight != EXP_ERROR_CODE)
                        {
                            // Boolean '*' acts as an AND: 2 * 0 gives 0, and 2 * 3 gives 1.
                            dRes = !bBoolean ? dLeft * dRight : (dLeft * dRight != 0 ? 1 : 0);
                        }
                        else
                        {
                            return EXP_ERROR_CODE;
                        }
                    }
                    else if (!bBoolean)
                    {
                        // The rightmost '/' is reduced first, and its left scan evaluates
                        // everything before it, so "8/4/2" gives (8/4)/2 = 1.
                        nIndex = sExpression.LastIndexOf('/');
                        if (nIndex > 0)
                        {
                            dRes = EXP_ERROR_CODE;
                            dLeft = ComputeOperand(sExpression, nIndex, ref nLeftIndexStart, true, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                            dRight = ComputeOperand(sExpression, nIndex, ref nRightIndexStart, false, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                            // A zero divisor gives EXP_ERROR_CODE.
                            if (dLeft != EXP_ERROR_CODE && dRight != EXP_ERROR_CODE && dRight != 0)
                            {
                                dRes = dLeft / dRight;
                            }
                            else
                            {
                                return EXP_ERROR_CODE;
                            }
                        }
                        else
                        {
                            // try to find ET boolean operator
                            nIndex = sExpression.IndexOf((char)233, 0);
                            if (nIndex > 0)
                            {
                                dRes = EXP_ERROR_CODE;
                                dLeft = ComputeOperand(sExpression, nIndex, ref nLeftIndexStart, true, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                                dRight = ComputeOperand(sExpression, nIndex, ref nRightIndexStart, false, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                                if (dLeft != EXP_ERROR_CODE && dRight != EXP_ERROR_CODE)
                                {
                                    // Both operands are truncated to uint before the bitwise AND,
                                    // e.g. 6.7 and 3 give 6 & 3 = 2.
                                    dRes = (uint)dLeft & (uint)dRight;
                                }
                                else
                                {
                                    return EXP_ERROR_CODE;
                                }
                            }
                            else
                            {
                                // try to find OU boolean operator
                                nIndex = sExpression.IndexOf('|', 0);
                                if (nIndex > 0)
                                {
                                    dRes = EXP_ERROR_CODE;
                                    dLeft = ComputeOperand(sExpression, nIndex, ref nLeftIndexStart, true, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                                    dRight = ComputeOperand(sExpression, nIndex, ref nRightIndexStart, false, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                                    if (dLeft != EXP_ERROR_CODE && dRight != EXP_ERROR_CODE)
                                    {
                                        // Bitwise OR on the truncated operands, e.g. 4 | 1 gives
                                        // 5.
                                        dRes = (uint)dLeft | (uint)dRight;
                                    }
                                    else
                                    {
                                        return EXP_ERROR_CODE;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // keywords with boolean operators
                        int nID1 = sExpression.IndexOf('=', 0);
                        // nIndexBis ends on the leftmost comparison operator of any kind.
                        int nIndexBis = nID1;
                        int nID2 = sExpression.IndexOf('>', 0);
                        nIndexBis = nID2 >= 0 && (nID2 < nIndexBis || nIndexBis < 0) ? nID2 : nIndexBis;
                        int nID3 = sExpression.IndexOf('<', 0);
                        nIndexBis = nID3 >= 0 && (nID3 < nIndexBis || nIndexBis < 0) ? nID3 : nIndexBis;
                        int nID4 = sExpression.IndexOf('s', 0);
                        nIndexBis = nID4 >= 0 && (nID4 < nIndexBis || nIndexBis < 0) ? nID4 : nIndexBis;
                        int nID5 = sExpression.IndexOf('l', 0);
                        nIndexBis = nID5 >= 0 && (nID5 < nIndexBis || nIndexBis < 0) ? nID5 : nIndexBis;
                        int nID6 = sExpression.IndexOf('d', 0);
                        nIndexBis = nID6 >= 0 && (nID6 < nIndexBis || nIndexBis < 0) ? nID6 : nIndexBis;
                        // A comparison at position 0 is not reduced.
                        if (nIndexBis > 0)
                        {
                            dRes = EXP_ERROR_CODE;
                            dLeft = ComputeOperand(sExpression, nIndexBis, ref nLeftIndexStart, true, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                            dRight = ComputeOperand(sExpression, nIndexBis, ref nRightIndexStart, false, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                            if (dLeft != EXP_ERROR_CODE && dRight != EXP_ERROR_CODE)
                            {
                                if (nIndexBis == nID1)
                                {
                                    dRes = dLeft == dRight ? 1 : 0;
                                }
                                else if (nIndexBis == nID2)
                                {
                                    dRes = dLeft > dRight ? 1 : 0;
                                }
                                else if (nIndexBis == nID3)
                                {
                                    dRes = dLeft < dRight ? 1 : 0;
                                }
                                else if (nIndexBis == nID4)
                                {
                                    dRes = dLeft >= dRight ? 1 : 0;
                                }
                                else if (nIndexBis == nID5)
                                {
                                    dRes = dLeft <= dRight ? 1 : 0;
                                }
                                else if (nIndexBis == nID6)
                                {
                                    dRes = dLeft != dRight ? 1 : 0;
                                }
                            }
                            else
                            {
                                return EXP_ERROR_CODE;
                            }
                            // nIndex takes the comparison position so the splice below runs.
                            nIndex = nIndexBis;
                        }
                    }
                }
                // update string
                if (nIndex >= 0 && dRes != EXP_ERROR_CODE)
                {
                    string sBefore = sExpression;
                    string sAfter = sExpression;
                    // A value of 0 means the left operand began at the start of the string, so
                    // nothing is kept before the result.
                    if (nLeftIndexStart > 0)
                    {
                        sBefore = sBefore.Substring(0, nLeftIndexStart);
                    }
                    else
                    {
                        sBefore = "";
                    }
                    if (nRightIndexStart <= sAfter.Length)
                    {
                        sAfter = sAfter.Substring(nRightIndexStart);
                    }
                    else
                    {
                        sAfter = "";
                    }
                    // dRes is formatted in the current culture; the final parse converts ',' and
                    // '.' to match.
                    sExpression = string.Format("{0}{1}{2}", sBefore, dRes, sAfter);
                }
                else
                {
                    // No operator is left: parentheses are dropped and the remaining text is a
                    // leaf.
                    sExpression = sExpression.Replace("(", "").Replace(")", "");
                    // A leaf operand: '#n' looks up an internal parameter first and then register
                    // n. Any '-' in the leaf negates it.
                    int nPID = sExpression.IndexOf('#', 0);
                    if (nPID >= 0)
                    {
                        // unit already taken into account when saving -> always 1
                        double dValue = 0;
                        short nSign = 1;
                        // Any '-' makes the leaf negative, e.g. "-#40100" gives minus the register
                        // value.
                        if (sExpression.IndexOf('-', 0) >= 0)
                        {
                            nSign = -1;
                        }
                        sExpression = sExpression.Substring(nPID + 1);
                        // An internal parameter with the same name as a register number wins over
                        // the register.
                        if (m_mapInternalParameters.ContainsKey(sExpression))
                        {
                            if (m_mapInternalParameters[sExpression].IndexOf('#') >= 0)
                            {
                                // A stored expression is evaluated recursively, in boolean mode
                                // when it has '=', '>' or '<' after its first character.
                                dValue = ComputeExpression(m_mapInternalParameters[sExpression], (m_mapInternalParameters[sExpression].IndexOf('=') > 0 || m_mapInternalParameters[sExpression].IndexOf('>') > 0 || m_mapInternalParameters[sExpression].IndexOf('<') > 0), dUnitFactor, valueType, bCheckModbusRegister32);
                            }
                            else
                            {
                                try
                                {
                                    dValue = Convert.ToDouble(m_mapInternalParameters[sExpression].Replace(",", ".").Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                                    if (arInternalValueInExp != null)
                                    {
                                        arInternalValueInExp.Add(sExpression);
                                    }
                                }
                                catch (FormatException)
                                {
                                    return EXP_ERROR_CODE;
                                }
                            }
                        }
                        else
                        {
                            int nDummy = 0;
                            if (arRegistersInExp != null)
                            {
                                // Convert.ToUInt16 throws on a name that is not a register number,
                                // and that exception is not caught here.
                                arRegistersInExp.Add(Convert.ToUInt16(sExpression));
                            }
                            // Read as a 32-bit pair when the register is in Is32bitsRegister and
                            // bCheckModbusRegister32 is set. A missing register fails the whole
                            // expression.
                            if (!GetRegisterValue(ref nDummy, Convert.ToUInt16(sExpression), bCheckModbusRegister32 ? Is32bitsRegister(Convert.ToUInt16(sExpression)) : false))
                            {
                                return EXP_ERROR_CODE;
                            }
                            dValue = nDummy;
                        }
                        sExpression = string.Format("{0}", dValue * nSign);
                    }
                }
            }
            // A leaf without '#', such as "12", is parsed as it is; unparseable text gives
            // EXP_ERROR_CODE.
            if (dRes != EXP_ERROR_CODE)
            {
                // get result
                double dRes2 = EXP_ERROR_CODE;
                try
                {
                    dRes2 = Convert.ToDouble(sExpression.Replace(",", ".").Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                }
                catch (FormatException)
                {
                }
                return dRes2;
            }
            return EXP_ERROR_CODE;
        }
        /// <summary>
        /// Registers holding 32-bit values (low word here, high word at +1).
        /// </summary>
        protected bool Is32bitsRegister(ushort nRegister)
        {
            // The same list drives 32-bit handling in CheckWriteModbusTimeout, LoadParSim and
            // ComputeExpression.
            switch (nRegister)
            {
                // 32 bits types
                case 40020:
                case 40050:
                case 40081:
                case 40096:
                case 40109:
                case 40537:
                case 40540:
                case 40600:
                    return true;
            }
            return false;
        }
        public void ClearInternalValues()
        {
            m_mapInternalParameters.Clear();
            if (m_mapInternalParametersAutoReset != null)
            {
                m_mapInternalParametersAutoReset.Clear();
            }
        }
        public void UpdateInternalValues(Dictionary<string, string> mapInternalValues)
        {
            // Merges: keys in the argument are overwritten or added, and other keys stay.
            foreach (KeyValuePair<string, string> kvp in mapInternalValues)
            {
                if (m_mapInternalParameters.ContainsKey(kvp.Key))
                {
                    m_mapInternalParameters[kvp.Key] = kvp.Value;
                }
                else
                {
                    m_mapInternalParameters.Add(kvp.Key, kvp.Value);
                }
            }
        }

        public void RemoveInternalValue(string sID)
        {
            if (m_mapInternalParameters.ContainsKey(sID))
            {
                m_mapInternalParameters.Remove(sID);
            }
            if (m_mapInternalParametersAutoReset != null && m_mapInternalParametersAutoReset.ContainsKey(sID))
            {
                m_mapInternalParametersAutoReset.Remove(sID);
            }
        }
        public Dictionary<string, string> GetInternalValues()
        {
            // Returns a copy, so changes to it do not affect the stored values.
            return new Dictionary<string, string>(m_mapInternalParameters);
        }
        public bool IsInternalValue(string sID)
        {
            return m_mapInternalParameters.ContainsKey(sID);
        }
        /// <summary>
        /// With auto-reset, a non-zero value is recorded in the auto-reset map.
        /// </summary>
        public void SetInternalValue(string sID, string sValue, bool bAutoreset = false)
        {
            if (m_mapInternalParameters.ContainsKey(sID))
            {
                m_mapInternalParameters[sID] = sValue;
            }
            else
            {
                m_mapInternalParameters.Add(sID, sValue);
            }
            // An auto-reset entry is removed and then re-added only for a non-zero value, so
            // setting "0" drops it from the auto-reset map.
            if (bAutoreset && m_mapInternalParametersAutoReset != null && m_mapInternalParametersAutoReset.ContainsKey(sID))
            {
                m_mapInternalParametersAutoReset.Remove(sID);
            }
            if (bAutoreset && sValue != "0")
            {
                if (m_mapInternalParametersAutoReset == null || !m_mapInternalParametersAutoReset.ContainsKey(sID))
                {
                    if (m_mapInternalParametersAutoReset == null)
                    {
                        m_mapInternalParametersAutoReset = new Dictionary<string, string>();
                    }
                    m_mapInternalParametersAutoReset.Add(sID, sValue);
                }
            }
        }
        public string GetInternalValue(string sID)
        {
            if (m_mapInternalParameters.ContainsKey(sID))
            {
                return m_mapInternalParameters[sID];
            }
            return "";
        }
        public int GetInternalValueInteger(string sID, bool bResetErrorCode = true)
        {
            if (m_mapInternalParameters.ContainsKey(sID))
            {
                // Evaluated in boolean mode when the stored text has '=', '>' or '<' after its
                // first character.
                double dValue = ComputeExpression(m_mapInternalParameters[sID], (m_mapInternalParameters[sID].IndexOf('=') > 0 || m_mapInternalParameters[sID].IndexOf('>') > 0 || m_mapInternalParameters[sID].IndexOf('<') > 0), 0, VALUE_TYPE.NONE, true);
                // The error code becomes 0 unless the caller asks to keep it.
                if (dValue == EXP_ERROR_CODE && bResetErrorCode)
                {
                    return 0;
                }
                return (int)dValue;
            }
            return 0;
        }
        public Dictionary<string, string> GetInternalValueAutoReset()
        {
            // A copy, or null when no auto-reset value has ever been set.
            return m_mapInternalParametersAutoReset != null ? new Dictionary<string, string>(m_mapInternalParametersAutoReset) : null;
        }
        /// <summary>
        /// Extracts the operand to the left or right of the operator at nIndexOperand; a
        /// parenthesized operand is evaluated recursively. nIndexStart returns where the operand
        /// begins (left) or ends (right), so the caller can splice the result in.
        /// </summary>
        private double ComputeOperand(string sExpression, int nIndexOperand, ref int nIndexStart, bool bLeft, bool bBoolean, double dUnitFactor, VALUE_TYPE valueType, bool bCheckModbusRegister32)
        {
            // nPos is the distance from the operator; nFactor 1 scans left (index - nPos) and -1
            // scans right.
            short nPos = 1;
            short nFactor = 1;
            short nOffsetExp = 1;
            short nOffsetExpStart = -1;
            if (!bLeft)
            {
                nFactor = -1;
                nOffsetExp = 0;
            }
            char nDigit = ' ';
            string sOperand = "";
            // The scan runs until the string ends, a parenthesis is met, or another operator stops
            // it.
            for (; nIndexOperand - nPos * nFactor < sExpression.Length && nIndexOperand - nPos * nFactor >= 0; nPos++)
            {
                nDigit = sExpression[nIndexOperand - nPos * nFactor];
                if (nDigit == '(' || nDigit == ')')
                {
                    short nParen = 0;
                    short nPos2 = 1;
                    double d = EXP_ERROR_CODE;
                    // Meeting '(' while scanning left, or ')' while scanning right, means the
                    // operator sits inside parentheses, e.g. the '+' in "(1+2)". The operand is
                    // then the text between the parenthesis and the operator.
                    if ((nDigit == '(' && bLeft) || (nDigit == ')' && !bLeft))
                    {
                        // operator inside parenthesis: operand stops at the parenthesis
                        string sSubExpression = "";
                        if (bLeft)
                        {
                            sSubExpression = sExpression.Substring(nIndexOperand - (nPos - 1) * nFactor, nPos - 1);
                        }
                        else
                        {
                            sSubExpression = sExpression.Substring(nIndexOperand + 1, nPos - 1);
                        }
                        nOffsetExp--;
                        d = ComputeExpression(sSubExpression, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                        if (d == EXP_ERROR_CODE)
                        {
                            return EXP_ERROR_CODE;
                        }
                        sOperand = string.Format("{0:0.0}", d);
                        break;
                    }
                    // Otherwise the parenthesized group is the operand, and nParen counts nested
                    // pairs to find the matching parenthesis.
                    while (nIndexOperand - nPos * nFactor - nPos2 * nFactor < sExpression.Length && nIndexOperand - nPos * nFactor - nPos2 * nFactor >= 0)
                    {
                        char nDigit2 = sExpression[nIndexOperand - nPos * nFactor - nPos2 * nFactor];
                        if ((nDigit2 == ')' && bLeft) || (nDigit2 == '(' && !bLeft))
                        {
                            nParen++;
                        }
                        else if ((nDigit2 == '(' && bLeft) || (nDigit2 == ')' && !bLeft))
                        {
                            if (nParen == 0)
                            {
                                // process subexpression between ()
                                string sSubExpression = "";
                                if (bLeft)
                                {
                                    sSubExpression = sExpression.Substring(nIndexOperand - (nPos + nPos2 - 1) * nFactor, nPos2 - 1);
                                }
                                else
                                {
                                    sSubExpression = sExpression.Substring(nIndexOperand - (nPos + 1) * nFactor, nPos2 - 1);
                                }
                                d = ComputeExpression(sSubExpression, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                                if (d == EXP_ERROR_CODE)
                                {
                                    return EXP_ERROR_CODE;
                                }
                                sOperand = string.Format("{0:0.0}", d);
                                // Records where the group ends, including its parenthesis, so the
                                // caller replaces the whole group.
                                nOffsetExpStart = (short)(bLeft ? nIndexOperand - (nPos + nPos2 - 1) * nFactor - 1 : nIndexOperand - (nPos + 1) * nFactor + nPos2);
                                break;
                            }
                            nParen--;
                        }
                        nPos2++;
                    }
                    if (d == EXP_ERROR_CODE)
                    {
                        return EXP_ERROR_CODE;
                    }
                    break;
                }
                else if (nDigit == '+' || nDigit == '*' || nDigit == '/' || nDigit == 233 || nDigit == '|')
                {
                    // Another operator ends a simple operand: the whole side is evaluated
                    // recursively, and the operand spans to the start or end of the string.
                    string sSubExp = bLeft ? sExpression.Substring(0, nIndexOperand) : sExpression.Substring(nIndexOperand + 1);
                    double d = ComputeExpression(sSubExp, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
                    if (d == EXP_ERROR_CODE)
                    {
                        return EXP_ERROR_CODE;
                    }
                    else
                    {
                        sOperand = string.Format("{0:0.0}", d);
                    }
                    nOffsetExpStart = (short)(bLeft ? 0 : sExpression.Length);
                    break;
                }
                else if (nDigit != ' ')
                {
                    // Characters are prepended when scanning left, so the operand keeps its order.
                    sOperand = bLeft ? nDigit.ToString() + sOperand : sOperand + nDigit;
                }
            }
            // The gathered text is evaluated as a leaf, which resolves '#' references.
            double dOperand = ComputeExpression(sOperand, bBoolean, dUnitFactor, valueType, bCheckModbusRegister32);
            if (dOperand == EXP_ERROR_CODE)
            {
                return EXP_ERROR_CODE;
            }
            // On the left this is the start of the operand; on the right, the index just past its
            // end, for the caller's Substring.
            nIndexStart = nOffsetExpStart >= 0 ? nOffsetExpStart : nIndexOperand - (nPos - nOffsetExp) * nFactor;
            return dOperand;
        }
        public bool RX
        {
            get { return m_bRX; }
            set { m_bRX = value; }
        }
        public bool BW
        {
            get { return m_bBW; }
            set { m_bBW = value; }
        }
        public bool SIM_MODE
        {
            // Read-only: simulation mode is entered through SetSimMode or a SIM configuration, and
            // left by parsing a non-SIM one.
            get { return m_bSimMode; }
        }
        public bool CanRead
        {
            get { return m_bCanRead; }
            // Setting false stops ReadRegistersAsynchronous; the poll chain resumes only when
            // something calls it again after this is set back to true.
            set { m_bCanRead = value; }
        }
        #endregion
    }
}
