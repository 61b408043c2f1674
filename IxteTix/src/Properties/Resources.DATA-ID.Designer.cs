namespace IxteTix.Properties {
  /// <summary>
  ///  A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  public partial class Resources {
    /// <summary>
    ///  Returns the cached DATA_WRITE_L string.
    /// </summary>
    public static string DATA_WRITE_L {
      get {
        return ResourceManager.GetString("DATA_WRITE_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FN_L_TIME_SCHEDULE string.
    /// </summary>
    public static string FN_L_TIME_SCHEDULE {
      get {
        return ResourceManager.GetString("FN_L_TIME_SCHEDULE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FN_S_TIME_SCHEDULE string.
    /// </summary>
    public static string FN_S_TIME_SCHEDULE {
      get {
        return ResourceManager.GetString("FN_S_TIME_SCHEDULE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AF_BAIN string.
    /// </summary>
    public static string FO_AF_BAIN {
      get {
        return ResourceManager.GetString("FO_AF_BAIN", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AF_BAIN_T string.
    /// </summary>
    public static string FO_AF_BAIN_T {
      get {
        return ResourceManager.GetString("FO_AF_BAIN_T", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AF_EBAC string.
    /// </summary>
    public static string FO_AF_EBAC {
      get {
        return ResourceManager.GetString("FO_AF_EBAC", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AF_EBAC_T string.
    /// </summary>
    public static string FO_AF_EBAC_T {
      get {
        return ResourceManager.GetString("FO_AF_EBAC_T", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AF_EBAH string.
    /// </summary>
    public static string FO_AF_EBAH {
      get {
        return ResourceManager.GetString("FO_AF_EBAH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AF_EBAH_T string.
    /// </summary>
    public static string FO_AF_EBAH_T {
      get {
        return ResourceManager.GetString("FO_AF_EBAH_T", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AF_IBA string.
    /// </summary>
    public static string FO_AF_IBA {
      get {
        return ResourceManager.GetString("FO_AF_IBA", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AF_IBA_T string.
    /// </summary>
    public static string FO_AF_IBA_T {
      get {
        return ResourceManager.GetString("FO_AF_IBA_T", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AF_PX_RX string.
    /// </summary>
    public static string FO_AF_PX_RX {
      get {
        return ResourceManager.GetString("FO_AF_PX_RX", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AF_PX_RX_DEFROST string.
    /// </summary>
    public static string FO_AF_PX_RX_DEFROST {
      get {
        return ResourceManager.GetString("FO_AF_PX_RX_DEFROST", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AL_PA string.
    /// </summary>
    public static string FO_AL_PA {
      get {
        return ResourceManager.GetString("FO_AL_PA", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AL_PA_PA_CLOG_EXH string.
    /// </summary>
    public static string FO_AL_PA_PA_CLOG_EXH {
      get {
        return ResourceManager.GetString("FO_AL_PA_PA_CLOG_EXH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AL_PA_PA_CLOG_SUP string.
    /// </summary>
    public static string FO_AL_PA_PA_CLOG_SUP {
      get {
        return ResourceManager.GetString("FO_AL_PA_PA_CLOG_SUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AL_PA_PA_REF string.
    /// </summary>
    public static string FO_AL_PA_PA_REF {
      get {
        return ResourceManager.GetString("FO_AL_PA_PA_REF", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AL_PA_PA_REF_EXH string.
    /// </summary>
    public static string FO_AL_PA_PA_REF_EXH {
      get {
        return ResourceManager.GetString("FO_AL_PA_PA_REF_EXH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AL_PA_PA_REF_SUP string.
    /// </summary>
    public static string FO_AL_PA_PA_REF_SUP {
      get {
        return ResourceManager.GetString("FO_AL_PA_PA_REF_SUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AL_PA_Q_REF string.
    /// </summary>
    public static string FO_AL_PA_Q_REF {
      get {
        return ResourceManager.GetString("FO_AL_PA_Q_REF", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AL_PA_Q_REF_EXH string.
    /// </summary>
    public static string FO_AL_PA_Q_REF_EXH {
      get {
        return ResourceManager.GetString("FO_AL_PA_Q_REF_EXH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_AL_PA_Q_REF_SUP string.
    /// </summary>
    public static string FO_AL_PA_Q_REF_SUP {
      get {
        return ResourceManager.GetString("FO_AL_PA_Q_REF_SUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_BP_OPENING string.
    /// </summary>
    public static string FO_BP_OPENING {
      get {
        return ResourceManager.GetString("FO_BP_OPENING", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_BP_STATUS string.
    /// </summary>
    public static string FO_BP_STATUS {
      get {
        return ResourceManager.GetString("FO_BP_STATUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_CCP_OUT string.
    /// </summary>
    public static string FO_CCP_OUT {
      get {
        return ResourceManager.GetString("FO_CCP_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_COMBICOIL_EXT_OUT string.
    /// </summary>
    public static string FO_COMBICOIL_EXT_OUT {
      get {
        return ResourceManager.GetString("FO_COMBICOIL_EXT_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_CONTROLED_BY_STATUS string.
    /// </summary>
    public static string FO_CONTROLED_BY_STATUS {
      get {
        return ResourceManager.GetString("FO_CONTROLED_BY_STATUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN string.
    /// </summary>
    public static string FO_FAN {
      get {
        return ResourceManager.GetString("FO_FAN", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_MODE string.
    /// </summary>
    public static string FO_FAN_MODE {
      get {
        return ResourceManager.GetString("FO_FAN_MODE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_PA string.
    /// </summary>
    public static string FO_FAN_PA {
      get {
        return ResourceManager.GetString("FO_FAN_PA", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_PA_EXH string.
    /// </summary>
    public static string FO_FAN_PA_EXH {
      get {
        return ResourceManager.GetString("FO_FAN_PA_EXH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_PA_EXH_MODBUS string.
    /// </summary>
    public static string FO_FAN_PA_EXH_MODBUS {
      get {
        return ResourceManager.GetString("FO_FAN_PA_EXH_MODBUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_PA_MODBUS string.
    /// </summary>
    public static string FO_FAN_PA_MODBUS {
      get {
        return ResourceManager.GetString("FO_FAN_PA_MODBUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_PA_SUP string.
    /// </summary>
    public static string FO_FAN_PA_SUP {
      get {
        return ResourceManager.GetString("FO_FAN_PA_SUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_PA_SUP_MODBUS string.
    /// </summary>
    public static string FO_FAN_PA_SUP_MODBUS {
      get {
        return ResourceManager.GetString("FO_FAN_PA_SUP_MODBUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_Q string.
    /// </summary>
    public static string FO_FAN_Q {
      get {
        return ResourceManager.GetString("FO_FAN_Q", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_Q_EXH string.
    /// </summary>
    public static string FO_FAN_Q_EXH {
      get {
        return ResourceManager.GetString("FO_FAN_Q_EXH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_Q_SUP string.
    /// </summary>
    public static string FO_FAN_Q_SUP {
      get {
        return ResourceManager.GetString("FO_FAN_Q_SUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_SP string.
    /// </summary>
    public static string FO_FAN_SP {
      get {
        return ResourceManager.GetString("FO_FAN_SP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_SP_EXH string.
    /// </summary>
    public static string FO_FAN_SP_EXH {
      get {
        return ResourceManager.GetString("FO_FAN_SP_EXH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_SP_SUP string.
    /// </summary>
    public static string FO_FAN_SP_SUP {
      get {
        return ResourceManager.GetString("FO_FAN_SP_SUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_STATUS string.
    /// </summary>
    public static string FO_FAN_STATUS {
      get {
        return ResourceManager.GetString("FO_FAN_STATUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_STATUS_OFF string.
    /// </summary>
    public static string FO_FAN_STATUS_OFF {
      get {
        return ResourceManager.GetString("FO_FAN_STATUS_OFF", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_FAN_STATUS_RUN string.
    /// </summary>
    public static string FO_FAN_STATUS_RUN {
      get {
        return ResourceManager.GetString("FO_FAN_STATUS_RUN", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_HEAT_X string.
    /// </summary>
    public static string FO_HEAT_X {
      get {
        return ResourceManager.GetString("FO_HEAT_X", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_HEAT_X_L string.
    /// </summary>
    public static string FO_HEAT_X_L {
      get {
        return ResourceManager.GetString("FO_HEAT_X_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_HP_CHILL_OUT string.
    /// </summary>
    public static string FO_HP_CHILL_OUT {
      get {
        return ResourceManager.GetString("FO_HP_CHILL_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_MAINTENANCE string.
    /// </summary>
    public static string FO_MAINTENANCE {
      get {
        return ResourceManager.GetString("FO_MAINTENANCE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_MAINTENANCE_DAYS string.
    /// </summary>
    public static string FO_MAINTENANCE_DAYS {
      get {
        return ResourceManager.GetString("FO_MAINTENANCE_DAYS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_MAINTENANCE_NEED string.
    /// </summary>
    public static string FO_MAINTENANCE_NEED {
      get {
        return ResourceManager.GetString("FO_MAINTENANCE_NEED", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA string.
    /// </summary>
    public static string FO_PA {
      get {
        return ResourceManager.GetString("FO_PA", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS string.
    /// </summary>
    public static string FO_PA_MODBUS {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS_CA string.
    /// </summary>
    public static string FO_PA_MODBUS_CA {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS_CA", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS_CA_EXH string.
    /// </summary>
    public static string FO_PA_MODBUS_CA_EXH {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS_CA_EXH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS_CA_SUP string.
    /// </summary>
    public static string FO_PA_MODBUS_CA_SUP {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS_CA_SUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS_CP string.
    /// </summary>
    public static string FO_PA_MODBUS_CP {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS_CP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS_CP_EXH string.
    /// </summary>
    public static string FO_PA_MODBUS_CP_EXH {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS_CP_EXH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS_CP_SUP string.
    /// </summary>
    public static string FO_PA_MODBUS_CP_SUP {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS_CP_SUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS_DF string.
    /// </summary>
    public static string FO_PA_MODBUS_DF {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS_DF", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS_FILTER string.
    /// </summary>
    public static string FO_PA_MODBUS_FILTER {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS_FILTER", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS_FILTER_EXH string.
    /// </summary>
    public static string FO_PA_MODBUS_FILTER_EXH {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS_FILTER_EXH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PA_MODBUS_FILTER_SUP string.
    /// </summary>
    public static string FO_PA_MODBUS_FILTER_SUP {
      get {
        return ResourceManager.GetString("FO_PA_MODBUS_FILTER_SUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTCOOL_CHILL_OUT string.
    /// </summary>
    public static string FO_POSTCOOL_CHILL_OUT {
      get {
        return ResourceManager.GetString("FO_POSTCOOL_CHILL_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTCOOL_EXT_OUT string.
    /// </summary>
    public static string FO_POSTCOOL_EXT_OUT {
      get {
        return ResourceManager.GetString("FO_POSTCOOL_EXT_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTCOOL_EXT_TYPE string.
    /// </summary>
    public static string FO_POSTCOOL_EXT_TYPE {
      get {
        return ResourceManager.GetString("FO_POSTCOOL_EXT_TYPE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTHEAT string.
    /// </summary>
    public static string FO_POSTHEAT {
      get {
        return ResourceManager.GetString("FO_POSTHEAT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTHEAT_ELEC_OUT string.
    /// </summary>
    public static string FO_POSTHEAT_ELEC_OUT {
      get {
        return ResourceManager.GetString("FO_POSTHEAT_ELEC_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTHEAT_EXT_OUT string.
    /// </summary>
    public static string FO_POSTHEAT_EXT_OUT {
      get {
        return ResourceManager.GetString("FO_POSTHEAT_EXT_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTHEAT_EXT_TYPE string.
    /// </summary>
    public static string FO_POSTHEAT_EXT_TYPE {
      get {
        return ResourceManager.GetString("FO_POSTHEAT_EXT_TYPE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTHEAT_HP_OUT string.
    /// </summary>
    public static string FO_POSTHEAT_HP_OUT {
      get {
        return ResourceManager.GetString("FO_POSTHEAT_HP_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTHEAT_HYD_OUT string.
    /// </summary>
    public static string FO_POSTHEAT_HYD_OUT {
      get {
        return ResourceManager.GetString("FO_POSTHEAT_HYD_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTHEAT_INT_OUT string.
    /// </summary>
    public static string FO_POSTHEAT_INT_OUT {
      get {
        return ResourceManager.GetString("FO_POSTHEAT_INT_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTHEAT_INT_TYPE string.
    /// </summary>
    public static string FO_POSTHEAT_INT_TYPE {
      get {
        return ResourceManager.GetString("FO_POSTHEAT_INT_TYPE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_POSTHEAT_PV string.
    /// </summary>
    public static string FO_POSTHEAT_PV {
      get {
        return ResourceManager.GetString("FO_POSTHEAT_PV", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PREHEAT string.
    /// </summary>
    public static string FO_PREHEAT {
      get {
        return ResourceManager.GetString("FO_PREHEAT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PREHEAT_OUT string.
    /// </summary>
    public static string FO_PREHEAT_OUT {
      get {
        return ResourceManager.GetString("FO_PREHEAT_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PREHEAT_TYPE string.
    /// </summary>
    public static string FO_PREHEAT_TYPE {
      get {
        return ResourceManager.GetString("FO_PREHEAT_TYPE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PRESET_T string.
    /// </summary>
    public static string FO_PRESET_T {
      get {
        return ResourceManager.GetString("FO_PRESET_T", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PRESET_T_COMPARED_T2 string.
    /// </summary>
    public static string FO_PRESET_T_COMPARED_T2 {
      get {
        return ResourceManager.GetString("FO_PRESET_T_COMPARED_T2", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PRESET_T_COMPARED_T5 string.
    /// </summary>
    public static string FO_PRESET_T_COMPARED_T5 {
      get {
        return ResourceManager.GetString("FO_PRESET_T_COMPARED_T5", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_PRESET_T_SP string.
    /// </summary>
    public static string FO_PRESET_T_SP {
      get {
        return ResourceManager.GetString("FO_PRESET_T_SP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_RX_OUT string.
    /// </summary>
    public static string FO_RX_OUT {
      get {
        return ResourceManager.GetString("FO_RX_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_RX_SP string.
    /// </summary>
    public static string FO_RX_SP {
      get {
        return ResourceManager.GetString("FO_RX_SP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_RX_SPEED string.
    /// </summary>
    public static string FO_RX_SPEED {
      get {
        return ResourceManager.GetString("FO_RX_SPEED", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_T_EXH string.
    /// </summary>
    public static string FO_T_EXH {
      get {
        return ResourceManager.GetString("FO_T_EXH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_T_EXT string.
    /// </summary>
    public static string FO_T_EXT {
      get {
        return ResourceManager.GetString("FO_T_EXT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_T_HMI string.
    /// </summary>
    public static string FO_T_HMI {
      get {
        return ResourceManager.GetString("FO_T_HMI", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_T_OUT string.
    /// </summary>
    public static string FO_T_OUT {
      get {
        return ResourceManager.GetString("FO_T_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_T_SUP string.
    /// </summary>
    public static string FO_T_SUP {
      get {
        return ResourceManager.GetString("FO_T_SUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_TEMPERATURE string.
    /// </summary>
    public static string FO_TEMPERATURE {
      get {
        return ResourceManager.GetString("FO_TEMPERATURE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_VERSION string.
    /// </summary>
    public static string FO_VERSION {
      get {
        return ResourceManager.GetString("FO_VERSION", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached FO_VERSION_L string.
    /// </summary>
    public static string FO_VERSION_L {
      get {
        return ResourceManager.GetString("FO_VERSION_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_1_EMPTY string.
    /// </summary>
    public static string ID_1_EMPTY {
      get {
        return ResourceManager.GetString("ID_1_EMPTY", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_2_EMPTY string.
    /// </summary>
    public static string ID_2_EMPTY {
      get {
        return ResourceManager.GetString("ID_2_EMPTY", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_3_EMPTY string.
    /// </summary>
    public static string ID_3_EMPTY {
      get {
        return ResourceManager.GetString("ID_3_EMPTY", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_4_EMPTY string.
    /// </summary>
    public static string ID_4_EMPTY {
      get {
        return ResourceManager.GetString("ID_4_EMPTY", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_5_EMPTY string.
    /// </summary>
    public static string ID_5_EMPTY {
      get {
        return ResourceManager.GetString("ID_5_EMPTY", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ACCESS_CODE_BASE string.
    /// </summary>
    public static string ID_ACCESS_CODE_BASE {
      get {
        return ResourceManager.GetString("ID_ACCESS_CODE_BASE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ACTIVE string.
    /// </summary>
    public static string ID_ACTIVE {
      get {
        return ResourceManager.GetString("ID_ACTIVE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ACTIVE_PARTIAL string.
    /// </summary>
    public static string ID_ACTIVE_PARTIAL {
      get {
        return ResourceManager.GetString("ID_ACTIVE_PARTIAL", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ACTUATOR_LINEAR string.
    /// </summary>
    public static string ID_ACTUATOR_LINEAR {
      get {
        return ResourceManager.GetString("ID_ACTUATOR_LINEAR", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ACTUATOR_ROTARY string.
    /// </summary>
    public static string ID_ACTUATOR_ROTARY {
      get {
        return ResourceManager.GetString("ID_ACTUATOR_ROTARY", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ADDRESS_BUILDING string.
    /// </summary>
    public static string ID_ADDRESS_BUILDING {
      get {
        return ResourceManager.GetString("ID_ADDRESS_BUILDING", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ADVANCED_SETTINGS_PA_SENSORS_CA string.
    /// </summary>
    public static string ID_ADVANCED_SETTINGS_PA_SENSORS_CA {
      get {
        return ResourceManager.GetString("ID_ADVANCED_SETTINGS_PA_SENSORS_CA", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ADVANCED_SETTINGS_PA_SENSORS_CP string.
    /// </summary>
    public static string ID_ADVANCED_SETTINGS_PA_SENSORS_CP {
      get {
        return ResourceManager.GetString("ID_ADVANCED_SETTINGS_PA_SENSORS_CP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ADVANCED_SETTINGS_PA_SENSORS_DF string.
    /// </summary>
    public static string ID_ADVANCED_SETTINGS_PA_SENSORS_DF {
      get {
        return ResourceManager.GetString("ID_ADVANCED_SETTINGS_PA_SENSORS_DF", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ADVANCED_SETTINGS_PA_SENSORS_L string.
    /// </summary>
    public static string ID_ADVANCED_SETTINGS_PA_SENSORS_L {
      get {
        return ResourceManager.GetString("ID_ADVANCED_SETTINGS_PA_SENSORS_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_AIRFLOW string.
    /// </summary>
    public static string ID_AIRFLOW {
      get {
        return ResourceManager.GetString("ID_AIRFLOW", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_AL_PA_COMPUTED_STOP_FAN string.
    /// </summary>
    public static string ID_AL_PA_COMPUTED_STOP_FAN {
      get {
        return ResourceManager.GetString("ID_AL_PA_COMPUTED_STOP_FAN", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_AL_PA_COMPUTED_STOP_FAN_L string.
    /// </summary>
    public static string ID_AL_PA_COMPUTED_STOP_FAN_L {
      get {
        return ResourceManager.GetString("ID_AL_PA_COMPUTED_STOP_FAN_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ALARM_RESET_S string.
    /// </summary>
    public static string ID_ALARM_RESET_S {
      get {
        return ResourceManager.GetString("ID_ALARM_RESET_S", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ALARM_STATUS string.
    /// </summary>
    public static string ID_ALARM_STATUS {
      get {
        return ResourceManager.GetString("ID_ALARM_STATUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ALARM_STATUS_PA string.
    /// </summary>
    public static string ID_ALARM_STATUS_PA {
      get {
        return ResourceManager.GetString("ID_ALARM_STATUS_PA", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ALARMS_LOG_RESET string.
    /// </summary>
    public static string ID_ALARMS_LOG_RESET {
      get {
        return ResourceManager.GetString("ID_ALARMS_LOG_RESET", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ANALOGUE string.
    /// </summary>
    public static string ID_ANALOGUE {
      get {
        return ResourceManager.GetString("ID_ANALOGUE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_AQ_MEASUREMENTS string.
    /// </summary>
    public static string ID_AQ_MEASUREMENTS {
      get {
        return ResourceManager.GetString("ID_AQ_MEASUREMENTS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_AUDIBLE_ALARM string.
    /// </summary>
    public static string ID_AUDIBLE_ALARM {
      get {
        return ResourceManager.GetString("ID_AUDIBLE_ALARM", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_AUDIBLE_ALARM_L string.
    /// </summary>
    public static string ID_AUDIBLE_ALARM_L {
      get {
        return ResourceManager.GetString("ID_AUDIBLE_ALARM_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_AVERAGE string.
    /// </summary>
    public static string ID_AVERAGE {
      get {
        return ResourceManager.GetString("ID_AVERAGE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_BOOST string.
    /// </summary>
    public static string ID_BOOST {
      get {
        return ResourceManager.GetString("ID_BOOST", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_BOOT_LOAD_NEED_SAT_MODBUS string.
    /// </summary>
    public static string ID_BOOT_LOAD_NEED_SAT_MODBUS {
      get {
        return ResourceManager.GetString("ID_BOOT_LOAD_NEED_SAT_MODBUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_BRIGHTNESS string.
    /// </summary>
    public static string ID_BRIGHTNESS {
      get {
        return ResourceManager.GetString("ID_BRIGHTNESS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_BRIGHTNESS_L string.
    /// </summary>
    public static string ID_BRIGHTNESS_L {
      get {
        return ResourceManager.GetString("ID_BRIGHTNESS_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_BUILDING_IN string.
    /// </summary>
    public static string ID_BUILDING_IN {
      get {
        return ResourceManager.GetString("ID_BUILDING_IN", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_BUILDING_OUT string.
    /// </summary>
    public static string ID_BUILDING_OUT {
      get {
        return ResourceManager.GetString("ID_BUILDING_OUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_BYPASS string.
    /// </summary>
    public static string ID_BYPASS {
      get {
        return ResourceManager.GetString("ID_BYPASS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_BYPASS_STATUS string.
    /// </summary>
    public static string ID_BYPASS_STATUS {
      get {
        return ResourceManager.GetString("ID_BYPASS_STATUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CALIBRATIONS string.
    /// </summary>
    public static string ID_CALIBRATIONS {
      get {
        return ResourceManager.GetString("ID_CALIBRATIONS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CANCEL string.
    /// </summary>
    public static string ID_CANCEL {
      get {
        return ResourceManager.GetString("ID_CANCEL", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CB string.
    /// </summary>
    public static string ID_CB {
      get {
        return ResourceManager.GetString("ID_CB", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CHECK_COM_L string.
    /// </summary>
    public static string ID_CHECK_COM_L {
      get {
        return ResourceManager.GetString("ID_CHECK_COM_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CHECK_COM_S string.
    /// </summary>
    public static string ID_CHECK_COM_S {
      get {
        return ResourceManager.GetString("ID_CHECK_COM_S", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CHILLER_SET string.
    /// </summary>
    public static string ID_CHILLER_SET {
      get {
        return ResourceManager.GetString("ID_CHILLER_SET", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CHILLER_SET_LP string.
    /// </summary>
    public static string ID_CHILLER_SET_LP {
      get {
        return ResourceManager.GetString("ID_CHILLER_SET_LP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CLOG string.
    /// </summary>
    public static string ID_CLOG {
      get {
        return ResourceManager.GetString("ID_CLOG", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CLOG_L string.
    /// </summary>
    public static string ID_CLOG_L {
      get {
        return ResourceManager.GetString("ID_CLOG_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CLOSED string.
    /// </summary>
    public static string ID_CLOSED {
      get {
        return ResourceManager.GetString("ID_CLOSED", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CODE string.
    /// </summary>
    public static string ID_CODE {
      get {
        return ResourceManager.GetString("ID_CODE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COM string.
    /// </summary>
    public static string ID_COM {
      get {
        return ResourceManager.GetString("ID_COM", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COM_L string.
    /// </summary>
    public static string ID_COM_L {
      get {
        return ResourceManager.GetString("ID_COM_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COMFORT_T_MODE string.
    /// </summary>
    public static string ID_COMFORT_T_MODE {
      get {
        return ResourceManager.GetString("ID_COMFORT_T_MODE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COMMISSIONING string.
    /// </summary>
    public static string ID_COMMISSIONING {
      get {
        return ResourceManager.GetString("ID_COMMISSIONING", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COMMISSIONING_ENABLE_L string.
    /// </summary>
    public static string ID_COMMISSIONING_ENABLE_L {
      get {
        return ResourceManager.GetString("ID_COMMISSIONING_ENABLE_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COMMISSIONING_ENABLE_S string.
    /// </summary>
    public static string ID_COMMISSIONING_ENABLE_S {
      get {
        return ResourceManager.GetString("ID_COMMISSIONING_ENABLE_S", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COMMISSIONING_REPORT string.
    /// </summary>
    public static string ID_COMMISSIONING_REPORT {
      get {
        return ResourceManager.GetString("ID_COMMISSIONING_REPORT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COMMISSIONING_REPORT_L string.
    /// </summary>
    public static string ID_COMMISSIONING_REPORT_L {
      get {
        return ResourceManager.GetString("ID_COMMISSIONING_REPORT_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COMPUTED string.
    /// </summary>
    public static string ID_COMPUTED {
      get {
        return ResourceManager.GetString("ID_COMPUTED", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CONFIRM_OPERATION string.
    /// </summary>
    public static string ID_CONFIRM_OPERATION {
      get {
        return ResourceManager.GetString("ID_CONFIRM_OPERATION", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CONTACT string.
    /// </summary>
    public static string ID_CONTACT {
      get {
        return ResourceManager.GetString("ID_CONTACT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CONTACT_NC string.
    /// </summary>
    public static string ID_CONTACT_NC {
      get {
        return ResourceManager.GetString("ID_CONTACT_NC", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CONTACT_NO string.
    /// </summary>
    public static string ID_CONTACT_NO {
      get {
        return ResourceManager.GetString("ID_CONTACT_NO", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CONTACTS string.
    /// </summary>
    public static string ID_CONTACTS {
      get {
        return ResourceManager.GetString("ID_CONTACTS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COOL string.
    /// </summary>
    public static string ID_COOL {
      get {
        return ResourceManager.GetString("ID_COOL", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COOL_L string.
    /// </summary>
    public static string ID_COOL_L {
      get {
        return ResourceManager.GetString("ID_COOL_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COOL_STATUS string.
    /// </summary>
    public static string ID_COOL_STATUS {
      get {
        return ResourceManager.GetString("ID_COOL_STATUS", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_COOLING string.
    /// </summary>
    public static string ID_COOLING {
      get {
        return ResourceManager.GetString("ID_COOLING", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CURRENT string.
    /// </summary>
    public static string ID_CURRENT {
      get {
        return ResourceManager.GetString("ID_CURRENT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CUSTOM_ALARMS_L string.
    /// </summary>
    public static string ID_CUSTOM_ALARMS_L {
      get {
        return ResourceManager.GetString("ID_CUSTOM_ALARMS_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CUSTOM_ALARMS_S string.
    /// </summary>
    public static string ID_CUSTOM_ALARMS_S {
      get {
        return ResourceManager.GetString("ID_CUSTOM_ALARMS_S", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CUSTOM_SETUP string.
    /// </summary>
    public static string ID_CUSTOM_SETUP {
      get {
        return ResourceManager.GetString("ID_CUSTOM_SETUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_CUSTOMER string.
    /// </summary>
    public static string ID_CUSTOMER {
      get {
        return ResourceManager.GetString("ID_CUSTOMER", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DATE string.
    /// </summary>
    public static string ID_DATE {
      get {
        return ResourceManager.GetString("ID_DATE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DAY string.
    /// </summary>
    public static string ID_DAY {
      get {
        return ResourceManager.GetString("ID_DAY", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DAY_LIGHT string.
    /// </summary>
    public static string ID_DAY_LIGHT {
      get {
        return ResourceManager.GetString("ID_DAY_LIGHT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DDMM string.
    /// </summary>
    public static string ID_DDMM {
      get {
        return ResourceManager.GetString("ID_DDMM", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DEFROST string.
    /// </summary>
    public static string ID_DEFROST {
      get {
        return ResourceManager.GetString("ID_DEFROST", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DEFROST_WITH_PREHEATER string.
    /// </summary>
    public static string ID_DEFROST_WITH_PREHEATER {
      get {
        return ResourceManager.GetString("ID_DEFROST_WITH_PREHEATER", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DEFROST_WITH_PREHEATER_L string.
    /// </summary>
    public static string ID_DEFROST_WITH_PREHEATER_L {
      get {
        return ResourceManager.GetString("ID_DEFROST_WITH_PREHEATER_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DIRECT_FAN_SPEED_LEVEL_ENABLE_L string.
    /// </summary>
    public static string ID_DIRECT_FAN_SPEED_LEVEL_ENABLE_L {
      get {
        return ResourceManager.GetString("ID_DIRECT_FAN_SPEED_LEVEL_ENABLE_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DIRECT_FAN_SPEED_LEVEL_ENABLE_S string.
    /// </summary>
    public static string ID_DIRECT_FAN_SPEED_LEVEL_ENABLE_S {
      get {
        return ResourceManager.GetString("ID_DIRECT_FAN_SPEED_LEVEL_ENABLE_S", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DIRECT_FAN_SPEED_LEVEL_EXH_L string.
    /// </summary>
    public static string ID_DIRECT_FAN_SPEED_LEVEL_EXH_L {
      get {
        return ResourceManager.GetString("ID_DIRECT_FAN_SPEED_LEVEL_EXH_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DIRECT_FAN_SPEED_LEVEL_EXH_S string.
    /// </summary>
    public static string ID_DIRECT_FAN_SPEED_LEVEL_EXH_S {
      get {
        return ResourceManager.GetString("ID_DIRECT_FAN_SPEED_LEVEL_EXH_S", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DIRECT_FAN_SPEED_LEVEL_SUP_L string.
    /// </summary>
    public static string ID_DIRECT_FAN_SPEED_LEVEL_SUP_L {
      get {
        return ResourceManager.GetString("ID_DIRECT_FAN_SPEED_LEVEL_SUP_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DIRECT_FAN_SPEED_LEVEL_SUP_S string.
    /// </summary>
    public static string ID_DIRECT_FAN_SPEED_LEVEL_SUP_S {
      get {
        return ResourceManager.GetString("ID_DIRECT_FAN_SPEED_LEVEL_SUP_S", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DOWNLOAD_CERT string.
    /// </summary>
    public static string ID_DOWNLOAD_CERT {
      get {
        return ResourceManager.GetString("ID_DOWNLOAD_CERT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DOWNLOAD_CERT_ACT_CODE string.
    /// </summary>
    public static string ID_DOWNLOAD_CERT_ACT_CODE {
      get {
        return ResourceManager.GetString("ID_DOWNLOAD_CERT_ACT_CODE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DOWNLOAD_CERT_ACT_CODE_L string.
    /// </summary>
    public static string ID_DOWNLOAD_CERT_ACT_CODE_L {
      get {
        return ResourceManager.GetString("ID_DOWNLOAD_CERT_ACT_CODE_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DOWNLOAD_CERT_DO string.
    /// </summary>
    public static string ID_DOWNLOAD_CERT_DO {
      get {
        return ResourceManager.GetString("ID_DOWNLOAD_CERT_DO", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DOWNLOAD_CERT_DO_L string.
    /// </summary>
    public static string ID_DOWNLOAD_CERT_DO_L {
      get {
        return ResourceManager.GetString("ID_DOWNLOAD_CERT_DO_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DOWNLOAD_CERT_ID string.
    /// </summary>
    public static string ID_DOWNLOAD_CERT_ID {
      get {
        return ResourceManager.GetString("ID_DOWNLOAD_CERT_ID", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DOWNLOAD_CERT_ID_L string.
    /// </summary>
    public static string ID_DOWNLOAD_CERT_ID_L {
      get {
        return ResourceManager.GetString("ID_DOWNLOAD_CERT_ID_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DOWNLOAD_CERT_L string.
    /// </summary>
    public static string ID_DOWNLOAD_CERT_L {
      get {
        return ResourceManager.GetString("ID_DOWNLOAD_CERT_L", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_DRAIN_PUMP_AL string.
    /// </summary>
    public static string ID_DRAIN_PUMP_AL {
      get {
        return ResourceManager.GetString("ID_DRAIN_PUMP_AL", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_EBA_REV string.
    /// </summary>
    public static string ID_EBA_REV {
      get {
        return ResourceManager.GetString("ID_EBA_REV", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ELECTRIC string.
    /// </summary>
    public static string ID_ELECTRIC {
      get {
        return ResourceManager.GetString("ID_ELECTRIC", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_EMPTY string.
    /// </summary>
    public static string ID_EMPTY {
      get {
        return ResourceManager.GetString("ID_EMPTY", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ENABLE string.
    /// </summary>
    public static string ID_ENABLE {
      get {
        return ResourceManager.GetString("ID_ENABLE", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ENABLE_BOOST_TIME string.
    /// </summary>
    public static string ID_ENABLE_BOOST_TIME {
      get {
        return ResourceManager.GetString("ID_ENABLE_BOOST_TIME", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ENABLE_COOL string.
    /// </summary>
    public static string ID_ENABLE_COOL {
      get {
        return ResourceManager.GetString("ID_ENABLE_COOL", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ENABLE_HEAT string.
    /// </summary>
    public static string ID_ENABLE_HEAT {
      get {
        return ResourceManager.GetString("ID_ENABLE_HEAT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_ERROR string.
    /// </summary>
    public static string ID_ERROR {
      get {
        return ResourceManager.GetString("ID_ERROR", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_EXHAUST_AIR string.
    /// </summary>
    public static string ID_EXHAUST_AIR {
      get {
        return ResourceManager.GetString("ID_EXHAUST_AIR", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_EXTERNAL string.
    /// </summary>
    public static string ID_EXTERNAL {
      get {
        return ResourceManager.GetString("ID_EXTERNAL", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_EXTRACT string.
    /// </summary>
    public static string ID_EXTRACT {
      get {
        return ResourceManager.GetString("ID_EXTRACT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_FACTORY_SETUP string.
    /// </summary>
    public static string ID_FACTORY_SETUP {
      get {
        return ResourceManager.GetString("ID_FACTORY_SETUP", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_FAILURE_TIMEOUT string.
    /// </summary>
    public static string ID_FAILURE_TIMEOUT {
      get {
        return ResourceManager.GetString("ID_FAILURE_TIMEOUT", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_FAILURE_VALUES_MISMATCH string.
    /// </summary>
    public static string ID_FAILURE_VALUES_MISMATCH {
      get {
        return ResourceManager.GetString("ID_FAILURE_VALUES_MISMATCH", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_FAILURE_VALUES_MISMATCH_LIST string.
    /// </summary>
    public static string ID_FAILURE_VALUES_MISMATCH_LIST {
      get {
        return ResourceManager.GetString("ID_FAILURE_VALUES_MISMATCH_LIST", resourceCulture);
      }
    }
    /// <summary>
    ///  Returns the cached ID_FAN_ON_STATUS string.
    /// </summary>
    public static string ID_FAN_ON_STATUS {
      get {
        return ResourceManager.GetString("ID_FAN_ON_STATUS", resourceCulture);
      }
    }
  }
}
