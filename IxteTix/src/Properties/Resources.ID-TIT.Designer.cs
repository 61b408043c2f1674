namespace IxteTix.Properties {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    public partial class Resources {

        public static string ID_TS_COPY_L {
            get {
                return ResourceManager.GetString("ID_TS_COPY_L", resourceCulture);
            }
        }
        
        public static string ID_TS_COPY_S {
            get {
                return ResourceManager.GetString("ID_TS_COPY_S", resourceCulture);
            }
        }
        
        public static string ID_TS_DAY_COPY_L {
            get {
                return ResourceManager.GetString("ID_TS_DAY_COPY_L", resourceCulture);
            }
        }
        
        public static string ID_TS_DAY_COPY_S {
            get {
                return ResourceManager.GetString("ID_TS_DAY_COPY_S", resourceCulture);
            }
        }
        
        public static string ID_TS_DAY_PASTE_L {
            get {
                return ResourceManager.GetString("ID_TS_DAY_PASTE_L", resourceCulture);
            }
        }
        
        public static string ID_TS_DAY_PASTE_S {
            get {
                return ResourceManager.GetString("ID_TS_DAY_PASTE_S", resourceCulture);
            }
        }
        
        public static string ID_TS_OPERATIONS_L {
            get {
                return ResourceManager.GetString("ID_TS_OPERATIONS_L", resourceCulture);
            }
        }
        
        public static string ID_TS_OPERATIONS_S {
            get {
                return ResourceManager.GetString("ID_TS_OPERATIONS_S", resourceCulture);
            }
        }
        
        public static string ID_TS_RESET_L {
            get {
                return ResourceManager.GetString("ID_TS_RESET_L", resourceCulture);
            }
        }
        
        public static string ID_TS_RESET_S {
            get {
                return ResourceManager.GetString("ID_TS_RESET_S", resourceCulture);
            }
        }
        
        public static string ID_TS_T_COOL_L {
            get {
                return ResourceManager.GetString("ID_TS_T_COOL_L", resourceCulture);
            }
        }
        
        public static string ID_TS_T_COOL_S {
            get {
                return ResourceManager.GetString("ID_TS_T_COOL_S", resourceCulture);
            }
        }
        
        public static string ID_TS_T_HEAT_L {
            get {
                return ResourceManager.GetString("ID_TS_T_HEAT_L", resourceCulture);
            }
        }
        
        public static string ID_TS_T_HEAT_S {
            get {
                return ResourceManager.GetString("ID_TS_T_HEAT_S", resourceCulture);
            }
        }
        
        public static string ID_TYPE {
            get {
                return ResourceManager.GetString("ID_TYPE", resourceCulture);
            }
        }
        
        public static string ID_TYPE_L_SENSOR {
            get {
                return ResourceManager.GetString("ID_TYPE_L_SENSOR", resourceCulture);
            }
        }
        
        public static string ID_UNDEF {
            get {
                return ResourceManager.GetString("ID_UNDEF", resourceCulture);
            }
        }
        
        public static string ID_USER_DEFINED_CONTACT_1_LEVEL_L {
            get {
                return ResourceManager.GetString("ID_USER_DEFINED_CONTACT_1_LEVEL_L", resourceCulture);
            }
        }
        
        public static string ID_USER_DEFINED_CONTACT_1_LEVEL_S {
            get {
                return ResourceManager.GetString("ID_USER_DEFINED_CONTACT_1_LEVEL_S", resourceCulture);
            }
        }
        
        public static string ID_USER_DEFINED_CONTACT_1_NAME_L {
            get {
                return ResourceManager.GetString("ID_USER_DEFINED_CONTACT_1_NAME_L", resourceCulture);
            }
        }
        
        public static string ID_USER_DEFINED_CONTACT_1_NAME_S {
            get {
                return ResourceManager.GetString("ID_USER_DEFINED_CONTACT_1_NAME_S", resourceCulture);
            }
        }
        
        public static string ID_USER_DEFINED_CONTACT_1_S {
            get {
                return ResourceManager.GetString("ID_USER_DEFINED_CONTACT_1_S", resourceCulture);
            }
        }
        
        public static string ID_USER_DEFINED_CONTACT_2_LEVEL_L {
            get {
                return ResourceManager.GetString("ID_USER_DEFINED_CONTACT_2_LEVEL_L", resourceCulture);
            }
        }
        
        public static string ID_USER_DEFINED_CONTACT_2_LEVEL_S {
            get {
                return ResourceManager.GetString("ID_USER_DEFINED_CONTACT_2_LEVEL_S", resourceCulture);
            }
        }
        
        public static string ID_USER_DEFINED_CONTACT_2_NAME_L {
            get {
                return ResourceManager.GetString("ID_USER_DEFINED_CONTACT_2_NAME_L", resourceCulture);
            }
        }
        
        public static string ID_USER_DEFINED_CONTACT_2_NAME_S {
            get {
                return ResourceManager.GetString("ID_USER_DEFINED_CONTACT_2_NAME_S", resourceCulture);
            }
        }
        
        public static string ID_USER_DEFINED_CONTACT_2_S {
            get {
                return ResourceManager.GetString("ID_USER_DEFINED_CONTACT_2_S", resourceCulture);
            }
        }
        
        public static string ID_USER_INSTALLATION {
            get {
                return ResourceManager.GetString("ID_USER_INSTALLATION", resourceCulture);
            }
        }
        
        public static string ID_USER_LOCAL {
            get {
                return ResourceManager.GetString("ID_USER_LOCAL", resourceCulture);
            }
        }
        
        public static string ID_USER_SERVICE {
            get {
                return ResourceManager.GetString("ID_USER_SERVICE", resourceCulture);
            }
        }
        
        public static string ID_USERS {
            get {
                return ResourceManager.GetString("ID_USERS", resourceCulture);
            }
        }
        
        public static string ID_USERS_L {
            get {
                return ResourceManager.GetString("ID_USERS_L", resourceCulture);
            }
        }
        
        public static string ID_VALIDATE {
            get {
                return ResourceManager.GetString("ID_VALIDATE", resourceCulture);
            }
        }
        
        public static string ID_VALIDATE_L {
            get {
                return ResourceManager.GetString("ID_VALIDATE_L", resourceCulture);
            }
        }
        
        public static string ID_VALUE_EXPECTED {
            get {
                return ResourceManager.GetString("ID_VALUE_EXPECTED", resourceCulture);
            }
        }
        
        public static string ID_VALUE_READ {
            get {
                return ResourceManager.GetString("ID_VALUE_READ", resourceCulture);
            }
        }
        
        public static string ID_VERSION_APP {
            get {
                return ResourceManager.GetString("ID_VERSION_APP", resourceCulture);
            }
        }
        
        public static string ID_VERSION_BUILD {
            get {
                return ResourceManager.GetString("ID_VERSION_BUILD", resourceCulture);
            }
        }
        
        public static string ID_VERSION_MAJOR {
            get {
                return ResourceManager.GetString("ID_VERSION_MAJOR", resourceCulture);
            }
        }
        
        public static string ID_VERSION_MINOR {
            get {
                return ResourceManager.GetString("ID_VERSION_MINOR", resourceCulture);
            }
        }
        
        public static string ID_VERSION_REV {
            get {
                return ResourceManager.GetString("ID_VERSION_REV", resourceCulture);
            }
        }
        
        public static string ID_VIEWER {
            get {
                return ResourceManager.GetString("ID_VIEWER", resourceCulture);
            }
        }
        
        public static string ID_VS_UPDGRADE_HMI {
            get {
                return ResourceManager.GetString("ID_VS_UPDGRADE_HMI", resourceCulture);
            }
        }
        
        public static string ID_VS_UPDGRADE_HMI_L {
            get {
                return ResourceManager.GetString("ID_VS_UPDGRADE_HMI_L", resourceCulture);
            }
        }
        
        public static string ID_VS_UPDGRADE_HMI_PC {
            get {
                return ResourceManager.GetString("ID_VS_UPDGRADE_HMI_PC", resourceCulture);
            }
        }
        
        public static string ID_VS_UPDGRADE_HMI_PC_L {
            get {
                return ResourceManager.GetString("ID_VS_UPDGRADE_HMI_PC_L", resourceCulture);
            }
        }
        
        public static string ID_VS_UPDGRADE_TAC {
            get {
                return ResourceManager.GetString("ID_VS_UPDGRADE_TAC", resourceCulture);
            }
        }
        
        public static string ID_VS_UPDGRADE_TAC_L {
            get {
                return ResourceManager.GetString("ID_VS_UPDGRADE_TAC_L", resourceCulture);
            }
        }
        
        public static string ID_VS_UPGRADE_SAT_COM {
            get {
                return ResourceManager.GetString("ID_VS_UPGRADE_SAT_COM", resourceCulture);
            }
        }
        
        public static string ID_VS_UPGRADE_SAT_COM_L {
            get {
                return ResourceManager.GetString("ID_VS_UPGRADE_SAT_COM_L", resourceCulture);
            }
        }
        
        public static string ID_VS_UPGRADE_SAT_COM_STAT {
            get {
                return ResourceManager.GetString("ID_VS_UPGRADE_SAT_COM_STAT", resourceCulture);
            }
        }
        
        public static string ID_VS_UPGRADE_SAT_COM_STAT_L {
            get {
                return ResourceManager.GetString("ID_VS_UPGRADE_SAT_COM_STAT_L", resourceCulture);
            }
        }
        
        public static string ID_WRITE_CB {
            get {
                return ResourceManager.GetString("ID_WRITE_CB", resourceCulture);
            }
        }
        
        public static string ID_WRITE_CB_WARN {
            get {
                return ResourceManager.GetString("ID_WRITE_CB_WARN", resourceCulture);
            }
        }
        
        public static string ID_YEAR {
            get {
                return ResourceManager.GetString("ID_YEAR", resourceCulture);
            }
        }
        
        public static string ID_YES {
            get {
                return ResourceManager.GetString("ID_YES", resourceCulture);
            }
        }
        
        public static string INIT_TIMEOUT {
            get {
                return ResourceManager.GetString("INIT_TIMEOUT", resourceCulture);
            }
        }
        
        public static string LOG_PERIOD {
            get {
                return ResourceManager.GetString("LOG_PERIOD", resourceCulture);
            }
        }
        
        public static string LOG_PERIOD_L {
            get {
                return ResourceManager.GetString("LOG_PERIOD_L", resourceCulture);
            }
        }
        
        public static string LOG_RESULT_ANALYZER {
            get {
                return ResourceManager.GetString("LOG_RESULT_ANALYZER", resourceCulture);
            }
        }
        
        public static string LOG_RESULT_DASHBOARD {
            get {
                return ResourceManager.GetString("LOG_RESULT_DASHBOARD", resourceCulture);
            }
        }
        
        public static string LOG_RESULT_DASHBOARD_L {
            get {
                return ResourceManager.GetString("LOG_RESULT_DASHBOARD_L", resourceCulture);
            }
        }
        
        public static string MA_L_MAINTENANCE_PA_CLOG {
            get {
                return ResourceManager.GetString("MA_L_MAINTENANCE_PA_CLOG", resourceCulture);
            }
        }
        
        public static string MA_L_MAINTENANCE_PA_CLOG_EXH {
            get {
                return ResourceManager.GetString("MA_L_MAINTENANCE_PA_CLOG_EXH", resourceCulture);
            }
        }
        
        public static string MA_L_MAINTENANCE_PA_CLOG_SUP {
            get {
                return ResourceManager.GetString("MA_L_MAINTENANCE_PA_CLOG_SUP", resourceCulture);
            }
        }
        
        public static string MA_S_MAINTENANCE_12 {
            get {
                return ResourceManager.GetString("MA_S_MAINTENANCE_12", resourceCulture);
            }
        }
        
        public static string MA_S_MAINTENANCE_12_DAYS {
            get {
                return ResourceManager.GetString("MA_S_MAINTENANCE_12_DAYS", resourceCulture);
            }
        }
        
        public static string MA_S_MAINTENANCE_3 {
            get {
                return ResourceManager.GetString("MA_S_MAINTENANCE_3", resourceCulture);
            }
        }
        
        public static string MA_S_MAINTENANCE_3_DAYS {
            get {
                return ResourceManager.GetString("MA_S_MAINTENANCE_3_DAYS", resourceCulture);
            }
        }
        
        public static string MA_S_MAINTENANCE_PA {
            get {
                return ResourceManager.GetString("MA_S_MAINTENANCE_PA", resourceCulture);
            }
        }
        
        public static string MA_S_MAINTENANCE_PA_CLOG {
            get {
                return ResourceManager.GetString("MA_S_MAINTENANCE_PA_CLOG", resourceCulture);
            }
        }
        
        public static string MA_S_MAINTENANCE_PA_CLOG_EXH {
            get {
                return ResourceManager.GetString("MA_S_MAINTENANCE_PA_CLOG_EXH", resourceCulture);
            }
        }
        
        public static string MA_S_MAINTENANCE_PA_CLOG_SUP {
            get {
                return ResourceManager.GetString("MA_S_MAINTENANCE_PA_CLOG_SUP", resourceCulture);
            }
        }
        
        public static string MA_S_MAINTENANCE_PA_INIT {
            get {
                return ResourceManager.GetString("MA_S_MAINTENANCE_PA_INIT", resourceCulture);
            }
        }
        
        public static string MA_S_MAINTENANCE_PERIOD {
            get {
                return ResourceManager.GetString("MA_S_MAINTENANCE_PERIOD", resourceCulture);
            }
        }
        
        public static string NETWORK_AHU_ADD {
            get {
                return ResourceManager.GetString("NETWORK_AHU_ADD", resourceCulture);
            }
        }
        
        public static string NETWORK_AHU_ADD_L {
            get {
                return ResourceManager.GetString("NETWORK_AHU_ADD_L", resourceCulture);
            }
        }
        
        public static string NETWORK_AHU_DEL {
            get {
                return ResourceManager.GetString("NETWORK_AHU_DEL", resourceCulture);
            }
        }
        
        public static string NETWORK_AHU_DEL_L {
            get {
                return ResourceManager.GetString("NETWORK_AHU_DEL_L", resourceCulture);
            }
        }
        
        public static string PS_L_AF_DPA {
            get {
                return ResourceManager.GetString("PS_L_AF_DPA", resourceCulture);
            }
        }
        
        public static string PS_L_BP_DELAY_AFTER_HEAT {
            get {
                return ResourceManager.GetString("PS_L_BP_DELAY_AFTER_HEAT", resourceCulture);
            }
        }
        
        public static string PS_L_BP_DELTA_T_SP_COOL {
            get {
                return ResourceManager.GetString("PS_L_BP_DELTA_T_SP_COOL", resourceCulture);
            }
        }
        
        public static string PS_L_BP_TIMEOUT {
            get {
                return ResourceManager.GetString("PS_L_BP_TIMEOUT", resourceCulture);
            }
        }
        
        public static string PS_L_BP_TOL_MOVE_END {
            get {
                return ResourceManager.GetString("PS_L_BP_TOL_MOVE_END", resourceCulture);
            }
        }
        
        public static string PS_L_BP_TOL_MOVE_START {
            get {
                return ResourceManager.GetString("PS_L_BP_TOL_MOVE_START", resourceCulture);
            }
        }
        
        public static string PS_L_BW {
            get {
                return ResourceManager.GetString("PS_L_BW", resourceCulture);
            }
        }
        
        public static string PS_L_BW_K {
            get {
                return ResourceManager.GetString("PS_L_BW_K", resourceCulture);
            }
        }
        
        public static string PS_L_BW_K_EXH {
            get {
                return ResourceManager.GetString("PS_L_BW_K_EXH", resourceCulture);
            }
        }
        
        public static string PS_L_BW_K_SUP {
            get {
                return ResourceManager.GetString("PS_L_BW_K_SUP", resourceCulture);
            }
        }
        
        public static string PS_L_BW_PA_SENSOR_TYPE {
            get {
                return ResourceManager.GetString("PS_L_BW_PA_SENSOR_TYPE", resourceCulture);
            }
        }
        
        public static string PS_L_CA_SENSORS {
            get {
                return ResourceManager.GetString("PS_L_CA_SENSORS", resourceCulture);
            }
        }
        
        public static string PS_L_CA_SENSORS_TYPE {
            get {
                return ResourceManager.GetString("PS_L_CA_SENSORS_TYPE", resourceCulture);
            }
        }
        
        public static string PS_L_HP_CHILL {
            get {
                return ResourceManager.GetString("PS_L_HP_CHILL", resourceCulture);
            }
        }
        
        public static string PS_L_HP_DF_INPUT_ENABLE {
            get {
                return ResourceManager.GetString("PS_L_HP_DF_INPUT_ENABLE", resourceCulture);
            }
        }
        
        public static string PS_L_HP_DF_REDUCTION {
            get {
                return ResourceManager.GetString("PS_L_HP_DF_REDUCTION", resourceCulture);
            }
        }
        
        public static string PS_L_HP_DF_SPEED {
            get {
                return ResourceManager.GetString("PS_L_HP_DF_SPEED", resourceCulture);
            }
        }
        
        public static string PS_L_INPUT_DRAIN {
            get {
                return ResourceManager.GetString("PS_L_INPUT_DRAIN", resourceCulture);
            }
        }
        
        public static string PS_L_LAYOUT_AHU {
            get {
                return ResourceManager.GetString("PS_L_LAYOUT_AHU", resourceCulture);
            }
        }
        
        public static string PS_L_MOD_BYPASS {
            get {
                return ResourceManager.GetString("PS_L_MOD_BYPASS", resourceCulture);
            }
        }
        
        public static string PS_L_POSTCOOL_CHILL {
            get {
                return ResourceManager.GetString("PS_L_POSTCOOL_CHILL", resourceCulture);
            }
        }
        
        public static string PS_L_POSTHEAT {
            get {
                return ResourceManager.GetString("PS_L_POSTHEAT", resourceCulture);
            }
        }
        
        public static string PS_L_POSTHEAT_ELEC {
            get {
                return ResourceManager.GetString("PS_L_POSTHEAT_ELEC", resourceCulture);
            }
        }
        
        public static string PS_L_POSTHEAT_HP {
            get {
                return ResourceManager.GetString("PS_L_POSTHEAT_HP", resourceCulture);
            }
        }
        
        public static string PS_L_POSTHEAT_HYD {
            get {
                return ResourceManager.GetString("PS_L_POSTHEAT_HYD", resourceCulture);
            }
        }
        
        public static string PS_L_PREHEAT {
            get {
                return ResourceManager.GetString("PS_L_PREHEAT", resourceCulture);
            }
        }
        
        public static string PS_L_PREHEAT_TYPE_ELEC_INT {
            get {
                return ResourceManager.GetString("PS_L_PREHEAT_TYPE_ELEC_INT", resourceCulture);
            }
        }
        
        public static string PS_L_PREHEAT_TYPE_HYD_EXT {
            get {
                return ResourceManager.GetString("PS_L_PREHEAT_TYPE_HYD_EXT", resourceCulture);
            }
        }
        
        public static string PS_L_RECTYPE {
            get {
                return ResourceManager.GetString("PS_L_RECTYPE", resourceCulture);
            }
        }
        
        public static string PS_L_RX_AL_RPM_RESUME_TIME {
            get {
                return ResourceManager.GetString("PS_L_RX_AL_RPM_RESUME_TIME", resourceCulture);
            }
        }
        
        public static string PS_L_RX_AL_RPM_TIME {
            get {
                return ResourceManager.GetString("PS_L_RX_AL_RPM_TIME", resourceCulture);
            }
        }
        
        public static string PS_L_RX_SPEED_AT_10V {
            get {
                return ResourceManager.GetString("PS_L_RX_SPEED_AT_10V", resourceCulture);
            }
        }
        
        public static string PS_L_RX_SPEED_MIN {
            get {
                return ResourceManager.GetString("PS_L_RX_SPEED_MIN", resourceCulture);
            }
        }
        
        public static string PS_L_RX_SPEED_TOL {
            get {
                return ResourceManager.GetString("PS_L_RX_SPEED_TOL", resourceCulture);
            }
        }
        
        public static string PS_L_TQ {
            get {
                return ResourceManager.GetString("PS_L_TQ", resourceCulture);
            }
        }
        
        public static string PS_L_TYPE_AHU {
            get {
                return ResourceManager.GetString("PS_L_TYPE_AHU", resourceCulture);
            }
        }
        
        public static string PS_S_AF_DPA {
            get {
                return ResourceManager.GetString("PS_S_AF_DPA", resourceCulture);
            }
        }
        
        public static string PS_S_BP_DELAY_AFTER_HEAT {
            get {
                return ResourceManager.GetString("PS_S_BP_DELAY_AFTER_HEAT", resourceCulture);
            }
        }
        
        public static string PS_S_BP_DELTA_T_SP_COOL {
            get {
                return ResourceManager.GetString("PS_S_BP_DELTA_T_SP_COOL", resourceCulture);
            }
        }
        
        public static string PS_S_BP_TIMEOUT {
            get {
                return ResourceManager.GetString("PS_S_BP_TIMEOUT", resourceCulture);
            }
        }
        
        public static string PS_S_BP_TOL_MOVE_END {
            get {
                return ResourceManager.GetString("PS_S_BP_TOL_MOVE_END", resourceCulture);
            }
        }
        
        public static string PS_S_BP_TOL_MOVE_START {
            get {
                return ResourceManager.GetString("PS_S_BP_TOL_MOVE_START", resourceCulture);
            }
        }
        
        public static string PS_S_BW {
            get {
                return ResourceManager.GetString("PS_S_BW", resourceCulture);
            }
        }
        
        public static string PS_S_BW_K {
            get {
                return ResourceManager.GetString("PS_S_BW_K", resourceCulture);
            }
        }
        
        public static string PS_S_BW_K_EXH {
            get {
                return ResourceManager.GetString("PS_S_BW_K_EXH", resourceCulture);
            }
        }
        
        public static string PS_S_BW_K_SUP {
            get {
                return ResourceManager.GetString("PS_S_BW_K_SUP", resourceCulture);
            }
        }
        
        public static string PS_S_BW_PA_SENSOR_TYPE {
            get {
                return ResourceManager.GetString("PS_S_BW_PA_SENSOR_TYPE", resourceCulture);
            }
        }
        
        public static string PS_S_CA_SENSORS {
            get {
                return ResourceManager.GetString("PS_S_CA_SENSORS", resourceCulture);
            }
        }
        
        public static string PS_S_CA_SENSORS_TYPE {
            get {
                return ResourceManager.GetString("PS_S_CA_SENSORS_TYPE", resourceCulture);
            }
        }
        
        public static string PS_S_HP_CHILL {
            get {
                return ResourceManager.GetString("PS_S_HP_CHILL", resourceCulture);
            }
        }
        
        public static string PS_S_HP_DF_INPUT_ENABLE {
            get {
                return ResourceManager.GetString("PS_S_HP_DF_INPUT_ENABLE", resourceCulture);
            }
        }
        
        public static string PS_S_HP_DF_REDUCTION {
            get {
                return ResourceManager.GetString("PS_S_HP_DF_REDUCTION", resourceCulture);
            }
        }
        
        public static string PS_S_HP_DF_SPEED {
            get {
                return ResourceManager.GetString("PS_S_HP_DF_SPEED", resourceCulture);
            }
        }
        
        public static string PS_S_INPUT_DRAIN {
            get {
                return ResourceManager.GetString("PS_S_INPUT_DRAIN", resourceCulture);
            }
        }
        
        public static string PS_S_LAYOUT_AHU {
            get {
                return ResourceManager.GetString("PS_S_LAYOUT_AHU", resourceCulture);
            }
        }
        
        public static string PS_S_MOD_BYPASS {
            get {
                return ResourceManager.GetString("PS_S_MOD_BYPASS", resourceCulture);
            }
        }
        
        public static string PS_S_POSTCOOL_CHILL {
            get {
                return ResourceManager.GetString("PS_S_POSTCOOL_CHILL", resourceCulture);
            }
        }
        
        public static string PS_S_POSTHEAT {
            get {
                return ResourceManager.GetString("PS_S_POSTHEAT", resourceCulture);
            }
        }
        
        public static string PS_S_POSTHEAT_ELEC {
            get {
                return ResourceManager.GetString("PS_S_POSTHEAT_ELEC", resourceCulture);
            }
        }
        
        public static string PS_S_POSTHEAT_HP {
            get {
                return ResourceManager.GetString("PS_S_POSTHEAT_HP", resourceCulture);
            }
        }
        
        public static string PS_S_POSTHEAT_HYD {
            get {
                return ResourceManager.GetString("PS_S_POSTHEAT_HYD", resourceCulture);
            }
        }
        
        public static string PS_S_PREHEAT {
            get {
                return ResourceManager.GetString("PS_S_PREHEAT", resourceCulture);
            }
        }
        
        public static string PS_S_PREHEAT_TYPE_ELEC_INT {
            get {
                return ResourceManager.GetString("PS_S_PREHEAT_TYPE_ELEC_INT", resourceCulture);
            }
        }
        
        public static string PS_S_PREHEAT_TYPE_HYD_EXT {
            get {
                return ResourceManager.GetString("PS_S_PREHEAT_TYPE_HYD_EXT", resourceCulture);
            }
        }
        
        public static string PS_S_RECTYPE {
            get {
                return ResourceManager.GetString("PS_S_RECTYPE", resourceCulture);
            }
        }
        
        public static string PS_S_RX_AL_RPM_RESUME_TIME {
            get {
                return ResourceManager.GetString("PS_S_RX_AL_RPM_RESUME_TIME", resourceCulture);
            }
        }
        
        public static string PS_S_RX_AL_RPM_TIME {
            get {
                return ResourceManager.GetString("PS_S_RX_AL_RPM_TIME", resourceCulture);
            }
        }
        
        public static string PS_S_RX_SPEED_AT_10V {
            get {
                return ResourceManager.GetString("PS_S_RX_SPEED_AT_10V", resourceCulture);
            }
        }
        
        public static string PS_S_RX_SPEED_MIN {
            get {
                return ResourceManager.GetString("PS_S_RX_SPEED_MIN", resourceCulture);
            }
        }
        
        public static string PS_S_RX_SPEED_TOL {
            get {
                return ResourceManager.GetString("PS_S_RX_SPEED_TOL", resourceCulture);
            }
        }
        
        public static string PS_S_TQ {
            get {
                return ResourceManager.GetString("PS_S_TQ", resourceCulture);
            }
        }
        
        public static string PS_S_TYPE_AHU {
            get {
                return ResourceManager.GetString("PS_S_TYPE_AHU", resourceCulture);
            }
        }
        
        public static string REC_TYPE_CHANGE {
            get {
                return ResourceManager.GetString("REC_TYPE_CHANGE", resourceCulture);
            }
        }
        
        public static string REC_TYPE_CHANGE_L {
            get {
                return ResourceManager.GetString("REC_TYPE_CHANGE_L", resourceCulture);
            }
        }
        
        public static string S_L_SENSOR_AQ_MULTI_RULE {
            get {
                return ResourceManager.GetString("S_L_SENSOR_AQ_MULTI_RULE", resourceCulture);
            }
        }
        
        public static string S_S_SENSOR_AQ_MULTI_RULE {
            get {
                return ResourceManager.GetString("S_S_SENSOR_AQ_MULTI_RULE", resourceCulture);
            }
        }
        
        public static string SM_BP_OFF {
            get {
                return ResourceManager.GetString("SM_BP_OFF", resourceCulture);
            }
        }
        
        public static string SM_DAY {
            get {
                return ResourceManager.GetString("SM_DAY", resourceCulture);
            }
        }
        
        public static string SM_FROM {
            get {
                return ResourceManager.GetString("SM_FROM", resourceCulture);
            }
        }
        
        public static string SM_MONTH {
            get {
                return ResourceManager.GetString("SM_MONTH", resourceCulture);
            }
        }
        
        public static string SM_POST_COOL_OFF {
            get {
                return ResourceManager.GetString("SM_POST_COOL_OFF", resourceCulture);
            }
        }
        
        public static string SM_POST_HEAT_OFF {
            get {
                return ResourceManager.GetString("SM_POST_HEAT_OFF", resourceCulture);
            }
        }
        
        public static string SM_TO {
            get {
                return ResourceManager.GetString("SM_TO", resourceCulture);
            }
        }
        
        public static string ST_L_AHU {
            get {
                return ResourceManager.GetString("ST_L_AHU", resourceCulture);
            }
        }
        
        public static string ST_L_SETTINGS {
            get {
                return ResourceManager.GetString("ST_L_SETTINGS", resourceCulture);
            }
        }
        
        public static string ST_L_SETTINGS_AL {
            get {
                return ResourceManager.GetString("ST_L_SETTINGS_AL", resourceCulture);
            }
        }
        
        public static string ST_L_SETTINGS_APP {
            get {
                return ResourceManager.GetString("ST_L_SETTINGS_APP", resourceCulture);
            }
        }
        
        public static string ST_L_SETTINGS_BASE {
            get {
                return ResourceManager.GetString("ST_L_SETTINGS_BASE", resourceCulture);
            }
        }
        
        public static string ST_L_SETTINGS_COMMISSIONING {
            get {
                return ResourceManager.GetString("ST_L_SETTINGS_COMMISSIONING", resourceCulture);
            }
        }
        
        public static string ST_L_SETTINGS_IO {
            get {
                return ResourceManager.GetString("ST_L_SETTINGS_IO", resourceCulture);
            }
        }
        
        public static string ST_S_AHU {
            get {
                return ResourceManager.GetString("ST_S_AHU", resourceCulture);
            }
        }
        
        public static string ST_S_SETTINGS {
            get {
                return ResourceManager.GetString("ST_S_SETTINGS", resourceCulture);
            }
        }
        
        public static string ST_S_SETTINGS_AL {
            get {
                return ResourceManager.GetString("ST_S_SETTINGS_AL", resourceCulture);
            }
        }
        
        public static string ST_S_SETTINGS_APP {
            get {
                return ResourceManager.GetString("ST_S_SETTINGS_APP", resourceCulture);
            }
        }
        
        public static string ST_S_SETTINGS_BASE {
            get {
                return ResourceManager.GetString("ST_S_SETTINGS_BASE", resourceCulture);
            }
        }
        
        public static string ST_S_SETTINGS_COMMISSIONING {
            get {
                return ResourceManager.GetString("ST_S_SETTINGS_COMMISSIONING", resourceCulture);
            }
        }
        
        public static string ST_S_SETTINGS_COMMISSIONING_DECENTRALYZED {
            get {
                return ResourceManager.GetString("ST_S_SETTINGS_COMMISSIONING_DECENTRALYZED", resourceCulture);
            }
        }
        
        public static string TD_L_CLOCK_DATE {
            get {
                return ResourceManager.GetString("TD_L_CLOCK_DATE", resourceCulture);
            }
        }
        
        public static string TD_L_SEASON_COOL {
            get {
                return ResourceManager.GetString("TD_L_SEASON_COOL", resourceCulture);
            }
        }
        
        public static string TD_L_SEASON_FC {
            get {
                return ResourceManager.GetString("TD_L_SEASON_FC", resourceCulture);
            }
        }
        
        public static string TD_L_SEASON_HEAT {
            get {
                return ResourceManager.GetString("TD_L_SEASON_HEAT", resourceCulture);
            }
        }
        
        public static string TD_L_TIME_SCHEDULE {
            get {
                return ResourceManager.GetString("TD_L_TIME_SCHEDULE", resourceCulture);
            }
        }
        
        public static string TD_S_CLOCK_DATE {
            get {
                return ResourceManager.GetString("TD_S_CLOCK_DATE", resourceCulture);
            }
        }
        
        public static string TD_S_SEASON {
            get {
                return ResourceManager.GetString("TD_S_SEASON", resourceCulture);
            }
        }
        
        public static string TD_S_TIME_SCHEDULE {
            get {
                return ResourceManager.GetString("TD_S_TIME_SCHEDULE", resourceCulture);
            }
        }
        
        public static string TIT_L_ALARMS {
            get {
                return ResourceManager.GetString("TIT_L_ALARMS", resourceCulture);
            }
        }
        
        public static string TIT_L_DASHBOARD {
            get {
                return ResourceManager.GetString("TIT_L_DASHBOARD", resourceCulture);
            }
        }
        
        public static string TIT_L_FILTERS {
            get {
                return ResourceManager.GetString("TIT_L_FILTERS", resourceCulture);
            }
        }
        
        public static string TIT_L_FUNCTIONS {
            get {
                return ResourceManager.GetString("TIT_L_FUNCTIONS", resourceCulture);
            }
        }
        
        public static string TIT_L_MAINTENANCE {
            get {
                return ResourceManager.GetString("TIT_L_MAINTENANCE", resourceCulture);
            }
        }
        
        public static string TIT_L_USER_PIN {
            get {
                return ResourceManager.GetString("TIT_L_USER_PIN", resourceCulture);
            }
        }
        
        public static string TIT_L_USER_SELECTION {
            get {
                return ResourceManager.GetString("TIT_L_USER_SELECTION", resourceCulture);
            }
        }
    }
}
