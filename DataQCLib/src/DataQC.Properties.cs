/*
 * Exposes the quality-control test state of DataQC as properties over fields of the partial class,
 * for callers that configure a unit and its test before running it. Most properties are plain
 * get/set pairs. A few derive their value instead: PRESSOSTAT also looks at the pressostat image
 * name, TIME_STABLE can add extra time, and WattmeterRelayActive wraps a list. Setting Q_HMI can
 * write to the control board. SaveComUSB and the PortRTUWattMeter setter write port names into the
 * loaded m_docConfig, then save it as Config.xml in m_sDirApp, so that document must be loaded
 * first.
 */
using System;
using System.Xml;
using System.Reflection;

namespace DataQCLib
{
	public partial class DataQC : DataTACLib.DataTAC
	{
		/// <summary>
		/// NC is explicitly 0 and the other members take 1 to 4 by implicit numbering, so
		/// reordering them changes their stored values.
		/// </summary>
		public enum TYPE_BA 
		{
			NC = 0,
			BAP,
			BAM,
			BACO,
			BAIN
		};
		/// <summary>
		/// UNDEFINED is set to -1 so it stays apart from the real choices at 0 and 1.
		/// </summary>
		public enum TYPE_COM_QC
		{
			UNDEFINED = -1,
			SAT_MODBUS = 0,
			USB = 1
		};

		public bool KWIN
		{
			get { return m_bKWin; }
			set { m_bKWin = value; }
		}
		public bool KWOUT
		{
			get { return m_bKWout; }
			set { m_bKWout = value; }
		}
		public bool KW_3x230V
		{
			get { return m_b3x230V; }
			set { m_b3x230V = value; }
		}
		public bool TQ
		{
			get { return m_bTQ; }
			set { m_bTQ = value; }
		}
		public bool NV
		{
			get { return m_bNV; }
			set { m_bNV = value; }
		}
		public bool BYPASS_MOD
		{
			get { return m_bBypassMod; }
			set { m_bBypassMod = value; }
		}
		public bool AF_BP
		{
			get { return m_bAF_BP; }
			set { m_bAF_BP = value; }
		}
		public bool AF_PA
		{
			get { return m_bAF_PA; }
			set { m_bAF_PA = value; }
		}
		public bool CT
		{
			get { return m_bCT; }
			set { m_bCT = value; }
		}
		public bool CT_SpringReturn
		{
			get { return m_bCT_SpringReturn; }
			set { m_bCT_SpringReturn = value; }
		}
		public bool CT_NoSMO
		{
			get { return m_bCT_NoSMO; }
			set { m_bCT_NoSMO = value; }
		}
		public bool CO2
		{
			get { return m_bCO2; }
			set { m_bCO2 = value; }
		}
		public bool RH
		{
			get { return m_bRH; }
			set { m_bRH = value; }
		}
		public bool INVERSE
		{
			get { return m_bInverse; }
			set { m_bInverse = value; }
		}
		// The unit has that sensor to test
		public bool CO2_TO_TEST
		{
			// Reads the same field as CO2, so setting CO2 also changes this value.
			get { return m_bCO2; }
		}
		public bool RH_TO_TEST
		{
			get { return m_bRH; }
		}
		// Stored with each test (StepResult): the title attribute, or the file name when it is empty
		public string AssemblyTitle
		{
			get
			{
				// Passing false looks only at attributes declared on this assembly itself, not
				// inherited ones.
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
				// A missing attribute and an empty title both fall through to the file name.
				if (attributes.Length > 0 && ((AssemblyTitleAttribute)attributes[0]).Title != "")
					return ((AssemblyTitleAttribute)attributes[0]).Title;
				return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
			}
		}
		public string AssemblyVersion
		{
			get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}
		public bool SURFACE_AF_T_SENSOR
		{
			get { return m_bSurfaceAFTSensor; }
			set { m_bSurfaceAFTSensor = value; }
		}
		public bool PRESSOSTAT
		{
			// True when the flag is set or when the trimmed pressostat image's file name starts with
			// "NP_", "NR_", "NPUP_" or "NRUP_", so a matching image turns the option on even if
			// the flag was cleared; setting false does not override it.
			get { string sFile = GetPressostat_Image(); sFile = sFile.Substring(sFile.LastIndexOf('\\') + 1).Trim();
				return (m_bPressostat || sFile.IndexOf("NP_") == 0 || sFile.IndexOf("NR_") == 0 || sFile.IndexOf("NPUP_") == 0 || sFile.IndexOf("NRUP_") == 0); }
			set { m_bPressostat = value; }
		}
		public bool POTENTIOMETER
		{
			get { return m_bPotentiometer; }
			set { m_bPotentiometer = value; }
		}
		public bool VEX
		{
			get { return m_bVEX; }
			set { m_bVEX = value; }
		}
		public bool FILTER_ALARM_PA
		{
			get { return m_bFilterAlarmPa; }
			set { m_bFilterAlarmPa = value; }
		}
		public string REC_ORDER
		{
			get { return m_sRecOrder; }
			set { m_sRecOrder = value; }
		}
		public string REC_OPTION
		{
			get { return m_sRecOption; }
			set { m_sRecOption = value; }
		}
		public string BARCODE_FORCED
		{
			get { return m_sBarcodeForced; }
			set { m_sBarcodeForced = value; }
		}
        public string REC_SN
        {
            get { return m_sRecSN; }
            set { m_sRecSN = value; }
        }
		public string OPERATOR
		{
			get { return m_sOperator; }
			set { m_sOperator = value; }
		}
		public int TYPE_BW
		{
			get { return m_nTypeBW; }
			set { m_nTypeBW = value; }
		}
		public int SENSOR_CA
		{
			get { return m_nSensorTypeCA; }
			set { m_nSensorTypeCA = value; }
		}
        public int AF_PA_MIN
        {
            get { return m_nAFdPaMin; }
            set { m_nAFdPaMin = value; }
        }
        public int AF_PA_MAX 
        {
            get { return m_nAFdPaMax; }
            set { m_nAFdPaMax = value; }
        }
        public short PARAM_RESTORED
        {
            get { return m_nParamRestored; }
            set { m_nParamRestored = value; }
        }
		public bool UPDATE_ONLY
		{
			get { return m_bUpdateOnly; }
			set { m_bUpdateOnly = value; }
		}
		public string CUSTOMER
		{
			get { return m_sCustomer; }
			set { m_sCustomer = value; }
		}
		public int REC_ID
		{
			get { return m_nRecCID; }
			set { m_nRecCID = value; }
		}
		public bool AIR_CLEANER
		{
			get { return m_bAirCleaner; }
			set { m_bAirCleaner = value; }
		}
		public int CLI_NUM_DB
		{
			get { return m_nCliNumDB; }
			set { m_nCliNumDB = value; }
		}
		/// <summary>
		/// Read-only here; the field gets its value elsewhere in the class.
		/// </summary>
		public string TACtouchVS
		{
			get { return m_sTACtouchVS; }
		}
		public string TACtouchVB
		{
			get { return m_sTACtouchVB; }
		}
        public short Q_HMI {
            get { return m_nQ_HMI; }
            set { m_nQ_HMI = value; 
				// After storing the value, this writes to register 40220 only on VENICE or
				// VENICE_BIG boards: 0 when Q_HMI is positive and 1 when it is zero or negative.
				// For example, setting 5 writes 0 and setting 0 writes 1. Other board types only
				// store the value.
				if(GetTypeCB() == TYPE_CB.VENICE || GetTypeCB() == TYPE_CB.VENICE_BIG) 
					WriteValueCB((m_nQ_HMI > 0 ? 0 : 1), 40220, false, 70001);
			}
        }
        public bool QC_WithoutFan
        {
            get { return m_bQC_WithoutFan; }
            set { m_bQC_WithoutFan = value; }
        }
		public short QC_PREVIOUSLY_FAILED
		{
			get { return (m_nQFailures); }
			set { m_nQFailures = value; }
		}
		public bool REDO_STEP
		{
			get { return (m_bRedoStep); }
			set { m_bRedoStep = value; }
		}
		public bool PRINT_LABEL
		{
			get { return m_bPrintLabel; }
			set { m_bPrintLabel = value; }
		}
		public bool TEST
		{
			get { return (m_bTest); }
			set { m_bTest = value; }
		}
		public double TOLLERENCE_PERCENT_V
		{
			get { return (m_dTollerencePercentV); }
			set { m_dTollerencePercentV = value; }
		}
		public double TOLLERENCE_PERCENT_I
		{
			get { return (m_dTollerencePercentI); }
			set { m_dTollerencePercentI = value; }
		}
		public short TIME_RAMP
		{
			get { return (m_nTimeRamp); }
			set { m_nTimeRamp = value; }
		}
		public short TIME_STABLE
		{
			// The extra time counts only while TIME_EXTRA_APPLY is true: stable 10 and extra 5
			// read as 15, else 10. The setter stores only the base, so a read right after a write
			// can differ from the value written.
			get { return (short)(m_nTimeStable + (TIME_EXTRA_APPLY ? m_nTimeExtra : 0)); }
			set { m_nTimeStable = value; }
		}
		public bool TIME_EXTRA_APPLY
		{
			get { return m_bTimeExtraApply; }
			set { m_bTimeExtraApply = value; }
		}

		/// <summary>
		/// The getter returns the first list entry, or -1 when the list is empty.
		/// </summary>
		public short WattmeterRelayActive
        {
			get {
                return (short)(m_arWattmeterRelayActive.Count > 0 ? m_arWattmeterRelayActive[0] : -1);
            }
			set {
				// Clearing before adding leaves exactly one entry, so the getter returns the value
				// just set.
				m_arWattmeterRelayActive.Clear();
				m_arWattmeterRelayActive.Add(value);
			}
        }
		public short LP
        {
            get { return m_nLP; }
            set
			{
				m_nLP = value;
			}
        }

        public enum TYPE_MANUAL
        {
            MI = 0, // Manual Installation
            MC = 1, // Manual Configuration
			SCH = 2	// Search Mgw
        };
		/// <summary>
		/// Stores the port in m_sPortRTU, then updates the Port attribute of the ConfigUSB element.
		/// The document is changed only when exactly one such element exists, and only its first
		/// Port attribute is set.
		/// </summary>
		public void SaveComUSB(string sCom)
		{
			this.m_sPortRTU = sCom;
			XmlNodeList nodeList = this.m_docConfig.GetElementsByTagName("ConfigUSB");
			XmlNode cardNode = null;

			if (nodeList.Count == 1)
			{
				cardNode = nodeList.Item(0);
				for (int i = 0; cardNode != null && i < cardNode.Attributes.Count; i++)
				{
					if (cardNode.Attributes[i].Name == "Port")
					{
						cardNode.Attributes[i].Value = this.m_sPortRTU;
						break;
					}
				}
			}

			// The save runs even when nothing in the document changed, and it overwrites the whole
			// Config.xml in m_sDirApp.
			this.m_docConfig.Save(this.m_sDirApp + "\\Config.xml");
		}
		public string PortRTUWattMeter
		{
			get { return m_sPortRTUWattMeter; }
			// Same pattern as SaveComUSB, but for the ConfigWattMeter element. Every assignment
			// rewrites Config.xml, even when the value is unchanged.
			set { m_sPortRTUWattMeter = value;

			XmlNodeList nodeList = this.m_docConfig.GetElementsByTagName("ConfigWattMeter");
			XmlNode cardNode = null;

			// With zero or several ConfigWattMeter elements the document is left as it was, but
			// the field is still updated.
			if (nodeList.Count == 1)
			{
				cardNode = nodeList.Item(0);
				for (int i = 0; cardNode != null && i < cardNode.Attributes.Count; i++)
				{
					if (cardNode.Attributes[i].Name == "Port")
					{
						cardNode.Attributes[i].Value = this.m_sPortRTUWattMeter;
						break;
					}
				}
			}

			this.m_docConfig.Save(this.m_sDirApp + "\\Config.xml");
            }
        }
		public TYPE_COM_QC TYPE_COM
		{
			get { return m_nTypeComQC; }
			set { m_nTypeComQC = value; }
		}
    }
}
