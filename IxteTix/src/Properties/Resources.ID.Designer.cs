namespace IxteTix.Properties {
    public partial class Resources {
        
        public static string ID_FAN_STATUS {
            get {
                return ResourceManager.GetString("ID_FAN_STATUS", resourceCulture);
            }
        }
        
        public static string ID_FANS_START_DELAY {
            get {
                return ResourceManager.GetString("ID_FANS_START_DELAY", resourceCulture);
            }
        }
        
        public static string ID_FANS_START_DELAY_L {
            get {
                return ResourceManager.GetString("ID_FANS_START_DELAY_L", resourceCulture);
            }
        }
        
        public static string ID_FILTERS {
            get {
                return ResourceManager.GetString("ID_FILTERS", resourceCulture);
            }
        }
        
        public static string ID_FINE_DUST {
            get {
                return ResourceManager.GetString("ID_FINE_DUST", resourceCulture);
            }
        }
        
        public static string ID_FIRE_ALARM {
            get {
                return ResourceManager.GetString("ID_FIRE_ALARM", resourceCulture);
            }
        }
        
        public static string ID_FLOW_DIFFERENT {
            get {
                return ResourceManager.GetString("ID_FLOW_DIFFERENT", resourceCulture);
            }
        }
        
        public static string ID_FLOW_SAME {
            get {
                return ResourceManager.GetString("ID_FLOW_SAME", resourceCulture);
            }
        }
        
        public static string ID_FREECOOLING {
            get {
                return ResourceManager.GetString("ID_FREECOOLING", resourceCulture);
            }
        }
        
        public static string ID_FUNCTION {
            get {
                return ResourceManager.GetString("ID_FUNCTION", resourceCulture);
            }
        }
        
        public static string ID_GENERIC {
            get {
                return ResourceManager.GetString("ID_GENERIC", resourceCulture);
            }
        }
        
        public static string ID_HEAT {
            get {
                return ResourceManager.GetString("ID_HEAT", resourceCulture);
            }
        }
        
        public static string ID_HEAT_COOL {
            get {
                return ResourceManager.GetString("ID_HEAT_COOL", resourceCulture);
            }
        }
        
        public static string ID_HEAT_COOL_L {
            get {
                return ResourceManager.GetString("ID_HEAT_COOL_L", resourceCulture);
            }
        }
        
        public static string ID_HEAT_L {
            get {
                return ResourceManager.GetString("ID_HEAT_L", resourceCulture);
            }
        }
        
        public static string ID_HEAT_OR_COOL_STATUS {
            get {
                return ResourceManager.GetString("ID_HEAT_OR_COOL_STATUS", resourceCulture);
            }
        }
        
        public static string ID_HEAT_STATUS {
            get {
                return ResourceManager.GetString("ID_HEAT_STATUS", resourceCulture);
            }
        }
        
        public static string ID_HEATING {
            get {
                return ResourceManager.GetString("ID_HEATING", resourceCulture);
            }
        }
        
        public static string ID_HIGH {
            get {
                return ResourceManager.GetString("ID_HIGH", resourceCulture);
            }
        }
        
        public static string ID_HISTORY {
            get {
                return ResourceManager.GetString("ID_HISTORY", resourceCulture);
            }
        }
        
        public static string ID_HMI_NAME {
            get {
                return ResourceManager.GetString("ID_HMI_NAME", resourceCulture);
            }
        }
        
        public static string ID_HMI_SETTINGS {
            get {
                return ResourceManager.GetString("ID_HMI_SETTINGS", resourceCulture);
            }
        }
        
        public static string ID_HOUR {
            get {
                return ResourceManager.GetString("ID_HOUR", resourceCulture);
            }
        }
        
        public static string ID_HP_AL {
            get {
                return ResourceManager.GetString("ID_HP_AL", resourceCulture);
            }
        }
        
        public static string ID_HP_DF {
            get {
                return ResourceManager.GetString("ID_HP_DF", resourceCulture);
            }
        }
        
        public static string ID_HP_SET {
            get {
                return ResourceManager.GetString("ID_HP_SET", resourceCulture);
            }
        }
        
        public static string ID_HP_SET_LP {
            get {
                return ResourceManager.GetString("ID_HP_SET_LP", resourceCulture);
            }
        }
        
        public static string ID_HUMIDITY {
            get {
                return ResourceManager.GetString("ID_HUMIDITY", resourceCulture);
            }
        }
        
        public static string ID_HYDRAULIC {
            get {
                return ResourceManager.GetString("ID_HYDRAULIC", resourceCulture);
            }
        }
        
        public static string ID_INPUTS {
            get {
                return ResourceManager.GetString("ID_INPUTS", resourceCulture);
            }
        }
        
        public static string ID_INTERNAL {
            get {
                return ResourceManager.GetString("ID_INTERNAL", resourceCulture);
            }
        }
        
        public static string ID_IO {
            get {
                return ResourceManager.GetString("ID_IO", resourceCulture);
            }
        }
        
        public static string ID_IO_L {
            get {
                return ResourceManager.GetString("ID_IO_L", resourceCulture);
            }
        }
        
        public static string ID_IO_SELCTION_L {
            get {
                return ResourceManager.GetString("ID_IO_SELCTION_L", resourceCulture);
            }
        }
        
        public static string ID_IP_ADDRESS {
            get {
                return ResourceManager.GetString("ID_IP_ADDRESS", resourceCulture);
            }
        }
        
        public static string ID_L_AQ_SENSOR {
            get {
                return ResourceManager.GetString("ID_L_AQ_SENSOR", resourceCulture);
            }
        }
        
        public static string ID_L_AQ_SENSORS {
            get {
                return ResourceManager.GetString("ID_L_AQ_SENSORS", resourceCulture);
            }
        }
        
        public static string ID_L_HIDE {
            get {
                return ResourceManager.GetString("ID_L_HIDE", resourceCulture);
            }
        }
        
        public static string ID_LEFT {
            get {
                return ResourceManager.GetString("ID_LEFT", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_ELEC_OVER_TIMEOUT_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_ELEC_OVER_TIMEOUT_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_ELEC_OVER_TIMEOUT_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_ELEC_OVER_TIMEOUT_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_HP_OVER_TIMEOUT_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_HP_OVER_TIMEOUT_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_HP_OVER_TIMEOUT_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_HP_OVER_TIMEOUT_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POC_HP_OVER_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_POC_HP_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POC_HP_OVER_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_POC_HP_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POC_HYD_OVER_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_POC_HYD_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POC_HYD_OVER_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_POC_HYD_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POH_ELEC_OVER_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_POH_ELEC_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POH_ELEC_OVER_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_POH_ELEC_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POH_HP_OVER_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_POH_HP_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POH_HP_OVER_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_POH_HP_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POH_HYD_OVER_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_POH_HYD_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POH_HYD_OVER_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_POH_HYD_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POHC_HP_OVER_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_POHC_HP_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POHC_HP_OVER_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_POHC_HP_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POHC_HYD_OVER_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_POHC_HYD_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_POHC_HYD_OVER_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_POHC_HYD_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_PRH_CCP_OVER_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_PRH_CCP_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_PRH_CCP_OVER_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_PRH_CCP_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_PRH_ELEC_OVER_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_PRH_ELEC_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_PRH_ELEC_OVER_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_PRH_ELEC_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_PRH_HYD_OVER_L {
            get {
                return ResourceManager.GetString("ID_LEVEL_PRH_HYD_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_LEVEL_PRH_HYD_OVER_S {
            get {
                return ResourceManager.GetString("ID_LEVEL_PRH_HYD_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_LIMIT_VALUE_OVER_MAX {
            get {
                return ResourceManager.GetString("ID_LIMIT_VALUE_OVER_MAX", resourceCulture);
            }
        }
        
        public static string ID_LIMIT_VALUE_UNDER_MIN {
            get {
                return ResourceManager.GetString("ID_LIMIT_VALUE_UNDER_MIN", resourceCulture);
            }
        }
        
        public static string ID_LOCATION {
            get {
                return ResourceManager.GetString("ID_LOCATION", resourceCulture);
            }
        }
        
        public static string ID_LOW {
            get {
                return ResourceManager.GetString("ID_LOW", resourceCulture);
            }
        }
        
        public static string ID_LOW_LEVEL_ALARMS {
            get {
                return ResourceManager.GetString("ID_LOW_LEVEL_ALARMS", resourceCulture);
            }
        }
        
        public static string ID_MAC_ADDRESS {
            get {
                return ResourceManager.GetString("ID_MAC_ADDRESS", resourceCulture);
            }
        }
        
        public static string ID_MAIN_SETUP {
            get {
                return ResourceManager.GetString("ID_MAIN_SETUP", resourceCulture);
            }
        }
        
        public static string ID_MAINTENANCE_12 {
            get {
                return ResourceManager.GetString("ID_MAINTENANCE_12", resourceCulture);
            }
        }
        
        public static string ID_MAINTENANCE_3 {
            get {
                return ResourceManager.GetString("ID_MAINTENANCE_3", resourceCulture);
            }
        }
        
        public static string ID_MAX {
            get {
                return ResourceManager.GetString("ID_MAX", resourceCulture);
            }
        }
        
        public static string ID_MEASURE {
            get {
                return ResourceManager.GetString("ID_MEASURE", resourceCulture);
            }
        }
        
        public static string ID_MEASURE_L_SENSOR {
            get {
                return ResourceManager.GetString("ID_MEASURE_L_SENSOR", resourceCulture);
            }
        }
        
        public static string ID_MEDIUM {
            get {
                return ResourceManager.GetString("ID_MEDIUM", resourceCulture);
            }
        }
        
        public static string ID_MIN {
            get {
                return ResourceManager.GetString("ID_MIN", resourceCulture);
            }
        }
        
        public static string ID_MINUTE {
            get {
                return ResourceManager.GetString("ID_MINUTE", resourceCulture);
            }
        }
        
        public static string ID_MODEL {
            get {
                return ResourceManager.GetString("ID_MODEL", resourceCulture);
            }
        }
        
        public static string ID_MONTH {
            get {
                return ResourceManager.GetString("ID_MONTH", resourceCulture);
            }
        }
        
        public static string ID_NAME {
            get {
                return ResourceManager.GetString("ID_NAME", resourceCulture);
            }
        }
        
        public static string ID_NAME_L {
            get {
                return ResourceManager.GetString("ID_NAME_L", resourceCulture);
            }
        }
        
        public static string ID_NETWORK {
            get {
                return ResourceManager.GetString("ID_NETWORK", resourceCulture);
            }
        }
        
        public static string ID_NETWORK_L {
            get {
                return ResourceManager.GetString("ID_NETWORK_L", resourceCulture);
            }
        }
        
        public static string ID_NETWORK_SELECT {
            get {
                return ResourceManager.GetString("ID_NETWORK_SELECT", resourceCulture);
            }
        }
        
        public static string ID_NO {
            get {
                return ResourceManager.GetString("ID_NO", resourceCulture);
            }
        }
        
        public static string ID_NO_ACCESS_CODE_FOR_LOCAL_USER {
            get {
                return ResourceManager.GetString("ID_NO_ACCESS_CODE_FOR_LOCAL_USER", resourceCulture);
            }
        }
        
        public static string ID_NO_ACCESS_CODE_FOR_LOCAL_USER_L {
            get {
                return ResourceManager.GetString("ID_NO_ACCESS_CODE_FOR_LOCAL_USER_L", resourceCulture);
            }
        }
        
        public static string ID_NO_OVERRIDE {
            get {
                return ResourceManager.GetString("ID_NO_OVERRIDE", resourceCulture);
            }
        }
        
        public static string ID_NONE {
            get {
                return ResourceManager.GetString("ID_NONE", resourceCulture);
            }
        }
        
        public static string ID_NOT_USED {
            get {
                return ResourceManager.GetString("ID_NOT_USED", resourceCulture);
            }
        }
        
        public static string ID_NOTES {
            get {
                return ResourceManager.GetString("ID_NOTES", resourceCulture);
            }
        }
        
        public static string ID_OFF {
            get {
                return ResourceManager.GetString("ID_OFF", resourceCulture);
            }
        }
        
        public static string ID_OK {
            get {
                return ResourceManager.GetString("ID_OK", resourceCulture);
            }
        }
        
        public static string ID_ON {
            get {
                return ResourceManager.GetString("ID_ON", resourceCulture);
            }
        }
        
        public static string ID_OPEN {
            get {
                return ResourceManager.GetString("ID_OPEN", resourceCulture);
            }
        }
        
        public static string ID_OPENING {
            get {
                return ResourceManager.GetString("ID_OPENING", resourceCulture);
            }
        }
        
        public static string ID_OPERATION_END {
            get {
                return ResourceManager.GetString("ID_OPERATION_END", resourceCulture);
            }
        }
        
        public static string ID_OPERATION_FAILURE {
            get {
                return ResourceManager.GetString("ID_OPERATION_FAILURE", resourceCulture);
            }
        }
        
        public static string ID_OPERATION_LEVEL_L {
            get {
                return ResourceManager.GetString("ID_OPERATION_LEVEL_L", resourceCulture);
            }
        }
        
        public static string ID_OPERATION_LEVEL_S {
            get {
                return ResourceManager.GetString("ID_OPERATION_LEVEL_S", resourceCulture);
            }
        }
        
        public static string ID_OPERATION_RUNNING {
            get {
                return ResourceManager.GetString("ID_OPERATION_RUNNING", resourceCulture);
            }
        }
        
        public static string ID_OPERATION_SUCCESSFUL {
            get {
                return ResourceManager.GetString("ID_OPERATION_SUCCESSFUL", resourceCulture);
            }
        }
        
        public static string ID_OPTION {
            get {
                return ResourceManager.GetString("ID_OPTION", resourceCulture);
            }
        }
        
        public static string ID_OTHERS_CONTROLS {
            get {
                return ResourceManager.GetString("ID_OTHERS_CONTROLS", resourceCulture);
            }
        }
        
        public static string ID_OUTDOOR {
            get {
                return ResourceManager.GetString("ID_OUTDOOR", resourceCulture);
            }
        }
        
        public static string ID_OUTPUT_TEST_L {
            get {
                return ResourceManager.GetString("ID_OUTPUT_TEST_L", resourceCulture);
            }
        }
        
        public static string ID_OUTPUT_TEST_S {
            get {
                return ResourceManager.GetString("ID_OUTPUT_TEST_S", resourceCulture);
            }
        }
        
        public static string ID_OUTPUTS {
            get {
                return ResourceManager.GetString("ID_OUTPUTS", resourceCulture);
            }
        }
        
        public static string ID_OVERRIDE_OUTPUTS_TIMER_L {
            get {
                return ResourceManager.GetString("ID_OVERRIDE_OUTPUTS_TIMER_L", resourceCulture);
            }
        }
        
        public static string ID_OVERRIDE_OUTPUTS_TIMER_S {
            get {
                return ResourceManager.GetString("ID_OVERRIDE_OUTPUTS_TIMER_S", resourceCulture);
            }
        }
        
        public static string ID_PA_MEASUREMENTS {
            get {
                return ResourceManager.GetString("ID_PA_MEASUREMENTS", resourceCulture);
            }
        }
        
        public static string ID_PERIOD {
            get {
                return ResourceManager.GetString("ID_PERIOD", resourceCulture);
            }
        }
        
        public static string ID_POS_BYPASS_OVER_L {
            get {
                return ResourceManager.GetString("ID_POS_BYPASS_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_POS_BYPASS_OVER_S {
            get {
                return ResourceManager.GetString("ID_POS_BYPASS_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_POS_BYPASS_OVER_STEP_L {
            get {
                return ResourceManager.GetString("ID_POS_BYPASS_OVER_STEP_L", resourceCulture);
            }
        }
        
        public static string ID_POS_BYPASS_OVER_STEP_S {
            get {
                return ResourceManager.GetString("ID_POS_BYPASS_OVER_STEP_S", resourceCulture);
            }
        }
        
        public static string ID_POS_DAMPER_1_OVER_L {
            get {
                return ResourceManager.GetString("ID_POS_DAMPER_1_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_POS_DAMPER_1_OVER_S {
            get {
                return ResourceManager.GetString("ID_POS_DAMPER_1_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_POS_DAMPER_2_OVER_L {
            get {
                return ResourceManager.GetString("ID_POS_DAMPER_2_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_POS_DAMPER_2_OVER_S {
            get {
                return ResourceManager.GetString("ID_POS_DAMPER_2_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_POS_ROTOR_OVER_L {
            get {
                return ResourceManager.GetString("ID_POS_ROTOR_OVER_L", resourceCulture);
            }
        }
        
        public static string ID_POS_ROTOR_OVER_S {
            get {
                return ResourceManager.GetString("ID_POS_ROTOR_OVER_S", resourceCulture);
            }
        }
        
        public static string ID_PRESENT {
            get {
                return ResourceManager.GetString("ID_PRESENT", resourceCulture);
            }
        }
        
        public static string ID_PRESURE_FAN_INLET {
            get {
                return ResourceManager.GetString("ID_PRESURE_FAN_INLET", resourceCulture);
            }
        }
        
        public static string ID_PRESURE_FAN_INLET_EXHAUST {
            get {
                return ResourceManager.GetString("ID_PRESURE_FAN_INLET_EXHAUST", resourceCulture);
            }
        }
        
        public static string ID_PRESURE_FAN_INLET_SUPPLY {
            get {
                return ResourceManager.GetString("ID_PRESURE_FAN_INLET_SUPPLY", resourceCulture);
            }
        }
        
        public static string ID_PRIO {
            get {
                return ResourceManager.GetString("ID_PRIO", resourceCulture);
            }
        }
        
        public static string ID_PUMP_CONTACT_COOL {
            get {
                return ResourceManager.GetString("ID_PUMP_CONTACT_COOL", resourceCulture);
            }
        }
        
        public static string ID_PUMP_CONTACT_HEAT {
            get {
                return ResourceManager.GetString("ID_PUMP_CONTACT_HEAT", resourceCulture);
            }
        }
        
        public static string ID_PUMP_CONTACT_PREHEAT {
            get {
                return ResourceManager.GetString("ID_PUMP_CONTACT_PREHEAT", resourceCulture);
            }
        }
        
        public static string ID_PWM_F1 {
            get {
                return ResourceManager.GetString("ID_PWM_F1", resourceCulture);
            }
        }
        
        public static string ID_PWM_F1_MAX {
            get {
                return ResourceManager.GetString("ID_PWM_F1_MAX", resourceCulture);
            }
        }
        
        public static string ID_PWM_F1_MIN {
            get {
                return ResourceManager.GetString("ID_PWM_F1_MIN", resourceCulture);
            }
        }
        
        public static string ID_PWM_F2 {
            get {
                return ResourceManager.GetString("ID_PWM_F2", resourceCulture);
            }
        }
        
        public static string ID_PWM_F2_MAX {
            get {
                return ResourceManager.GetString("ID_PWM_F2_MAX", resourceCulture);
            }
        }
        
        public static string ID_PWM_F2_MIN {
            get {
                return ResourceManager.GetString("ID_PWM_F2_MIN", resourceCulture);
            }
        }
        
        public static string ID_PWM_F3 {
            get {
                return ResourceManager.GetString("ID_PWM_F3", resourceCulture);
            }
        }
        
        public static string ID_PWM_F3_MAX {
            get {
                return ResourceManager.GetString("ID_PWM_F3_MAX", resourceCulture);
            }
        }
        
        public static string ID_PWM_F3_MIN {
            get {
                return ResourceManager.GetString("ID_PWM_F3_MIN", resourceCulture);
            }
        }
        
        public static string ID_PWM_F4 {
            get {
                return ResourceManager.GetString("ID_PWM_F4", resourceCulture);
            }
        }
        
        public static string ID_PWM_F4_MAX {
            get {
                return ResourceManager.GetString("ID_PWM_F4_MAX", resourceCulture);
            }
        }
        
        public static string ID_PWM_F4_MIN {
            get {
                return ResourceManager.GetString("ID_PWM_F4_MIN", resourceCulture);
            }
        }
        
        public static string ID_READ_BACK_VALUES {
            get {
                return ResourceManager.GetString("ID_READ_BACK_VALUES", resourceCulture);
            }
        }
        
        public static string ID_REC_TYPE_CHANGE {
            get {
                return ResourceManager.GetString("ID_REC_TYPE_CHANGE", resourceCulture);
            }
        }
        
        public static string ID_REMOVE {
            get {
                return ResourceManager.GetString("ID_REMOVE", resourceCulture);
            }
        }
        
        public static string ID_REPORT_BROWSE_FILE_FACTORY {
            get {
                return ResourceManager.GetString("ID_REPORT_BROWSE_FILE_FACTORY", resourceCulture);
            }
        }
        
        public static string ID_REPORT_BROWSE_FILE_FACTORY_L {
            get {
                return ResourceManager.GetString("ID_REPORT_BROWSE_FILE_FACTORY_L", resourceCulture);
            }
        }
        
        public static string ID_REPORT_CALIBRATION_FILTER {
            get {
                return ResourceManager.GetString("ID_REPORT_CALIBRATION_FILTER", resourceCulture);
            }
        }
        
        public static string ID_REPORT_CALIBRATION_FILTER_L {
            get {
                return ResourceManager.GetString("ID_REPORT_CALIBRATION_FILTER_L", resourceCulture);
            }
        }
        
        public static string ID_REPORT_CALIBRATION_TIME {
            get {
                return ResourceManager.GetString("ID_REPORT_CALIBRATION_TIME", resourceCulture);
            }
        }
        
        public static string ID_REPORT_CALIBRATION_TIME_L {
            get {
                return ResourceManager.GetString("ID_REPORT_CALIBRATION_TIME_L", resourceCulture);
            }
        }
        
        public static string ID_REPORT_PATH_FILE_FACTORY {
            get {
                return ResourceManager.GetString("ID_REPORT_PATH_FILE_FACTORY", resourceCulture);
            }
        }
        
        public static string ID_REPORT_PATH_FILE_FACTORY_L {
            get {
                return ResourceManager.GetString("ID_REPORT_PATH_FILE_FACTORY_L", resourceCulture);
            }
        }
        
        public static string ID_REPORT_PROCEDURE {
            get {
                return ResourceManager.GetString("ID_REPORT_PROCEDURE", resourceCulture);
            }
        }
        
        public static string ID_RESET {
            get {
                return ResourceManager.GetString("ID_RESET", resourceCulture);
            }
        }
        
        public static string ID_RESET_CB {
            get {
                return ResourceManager.GetString("ID_RESET_CB", resourceCulture);
            }
        }
        
        public static string ID_RESET_DAYS_MAINTENANCE {
            get {
                return ResourceManager.GetString("ID_RESET_DAYS_MAINTENANCE", resourceCulture);
            }
        }
        
        public static string ID_RIGHT {
            get {
                return ResourceManager.GetString("ID_RIGHT", resourceCulture);
            }
        }
        
        public static string ID_S_AQ_SENSOR {
            get {
                return ResourceManager.GetString("ID_S_AQ_SENSOR", resourceCulture);
            }
        }
        
        public static string ID_S_AQ_SENSORS {
            get {
                return ResourceManager.GetString("ID_S_AQ_SENSORS", resourceCulture);
            }
        }
        
        public static string ID_S_HIDE {
            get {
                return ResourceManager.GetString("ID_S_HIDE", resourceCulture);
            }
        }
        
        public static string ID_SCALE_FACTOR {
            get {
                return ResourceManager.GetString("ID_SCALE_FACTOR", resourceCulture);
            }
        }
        
        public static string ID_SCALE_FACTOR_L_SENSOR {
            get {
                return ResourceManager.GetString("ID_SCALE_FACTOR_L_SENSOR", resourceCulture);
            }
        }
        
        public static string ID_SCHEDULER {
            get {
                return ResourceManager.GetString("ID_SCHEDULER", resourceCulture);
            }
        }
        
        public static string ID_SEASON_COOL {
            get {
                return ResourceManager.GetString("ID_SEASON_COOL", resourceCulture);
            }
        }
        
        public static string ID_SEASON_HEAT {
            get {
                return ResourceManager.GetString("ID_SEASON_HEAT", resourceCulture);
            }
        }
        
        public static string ID_SECOND {
            get {
                return ResourceManager.GetString("ID_SECOND", resourceCulture);
            }
        }
        
        public static string ID_SELECT_SPEED_PROMPT {
            get {
                return ResourceManager.GetString("ID_SELECT_SPEED_PROMPT", resourceCulture);
            }
        }
        
        public static string ID_SENSOR {
            get {
                return ResourceManager.GetString("ID_SENSOR", resourceCulture);
            }
        }
        
        public static string ID_SENSORS {
            get {
                return ResourceManager.GetString("ID_SENSORS", resourceCulture);
            }
        }
        
        public static string ID_SET_TIME {
            get {
                return ResourceManager.GetString("ID_SET_TIME", resourceCulture);
            }
        }
        
        public static string ID_SETPOINT {
            get {
                return ResourceManager.GetString("ID_SETPOINT", resourceCulture);
            }
        }
        
        public static string ID_SETUP_AP_SET {
            get {
                return ResourceManager.GetString("ID_SETUP_AP_SET", resourceCulture);
            }
        }
        
        public static string ID_SETUP_AP_SET_L {
            get {
                return ResourceManager.GetString("ID_SETUP_AP_SET_L", resourceCulture);
            }
        }
        
        public static string ID_SETUP_MAP_IO_SET {
            get {
                return ResourceManager.GetString("ID_SETUP_MAP_IO_SET", resourceCulture);
            }
        }
        
        public static string ID_SETUP_MAP_IO_SET_L {
            get {
                return ResourceManager.GetString("ID_SETUP_MAP_IO_SET_L", resourceCulture);
            }
        }
        
        public static string ID_SETUP_MAP_IO_SET_WARN {
            get {
                return ResourceManager.GetString("ID_SETUP_MAP_IO_SET_WARN", resourceCulture);
            }
        }
        
        public static string ID_SIGNATURE {
            get {
                return ResourceManager.GetString("ID_SIGNATURE", resourceCulture);
            }
        }
        
        public static string ID_SIM {
            get {
                return ResourceManager.GetString("ID_SIM", resourceCulture);
            }
        }
        
        public static string ID_SIZE {
            get {
                return ResourceManager.GetString("ID_SIZE", resourceCulture);
            }
        }
        
        public static string ID_SN {
            get {
                return ResourceManager.GetString("ID_SN", resourceCulture);
            }
        }
        
        public static string ID_SPEED {
            get {
                return ResourceManager.GetString("ID_SPEED", resourceCulture);
            }
        }
        
        public static string ID_SPEED_CONTROL {
            get {
                return ResourceManager.GetString("ID_SPEED_CONTROL", resourceCulture);
            }
        }
        
        public static string ID_STANDBY_SCREEN_BRIGHTNESS {
            get {
                return ResourceManager.GetString("ID_STANDBY_SCREEN_BRIGHTNESS", resourceCulture);
            }
        }
        
        public static string ID_STANDBY_SCREEN_BRIGHTNESS_L {
            get {
                return ResourceManager.GetString("ID_STANDBY_SCREEN_BRIGHTNESS_L", resourceCulture);
            }
        }
        
        public static string ID_STANDBY_SCREEN_TIME {
            get {
                return ResourceManager.GetString("ID_STANDBY_SCREEN_TIME", resourceCulture);
            }
        }
        
        public static string ID_STANDBY_SCREEN_TIME_L {
            get {
                return ResourceManager.GetString("ID_STANDBY_SCREEN_TIME_L", resourceCulture);
            }
        }
        
        public static string ID_STATUS {
            get {
                return ResourceManager.GetString("ID_STATUS", resourceCulture);
            }
        }
        
        public static string ID_STATUS_L {
            get {
                return ResourceManager.GetString("ID_STATUS_L", resourceCulture);
            }
        }
        
        public static string ID_STATUS_L_AQ {
            get {
                return ResourceManager.GetString("ID_STATUS_L_AQ", resourceCulture);
            }
        }
        
        public static string ID_STEP {
            get {
                return ResourceManager.GetString("ID_STEP", resourceCulture);
            }
        }
        
        public static string ID_STOP {
            get {
                return ResourceManager.GetString("ID_STOP", resourceCulture);
            }
        }
        
        public static string ID_SUPPLY {
            get {
                return ResourceManager.GetString("ID_SUPPLY", resourceCulture);
            }
        }
        
        public static string ID_SUPPLY_AIR {
            get {
                return ResourceManager.GetString("ID_SUPPLY_AIR", resourceCulture);
            }
        }
        
        public static string ID_T_IN {
            get {
                return ResourceManager.GetString("ID_T_IN", resourceCulture);
            }
        }
        
        public static string ID_T_OUT {
            get {
                return ResourceManager.GetString("ID_T_OUT", resourceCulture);
            }
        }
        
        public static string ID_TIME {
            get {
                return ResourceManager.GetString("ID_TIME", resourceCulture);
            }
        }
        
        public static string ID_TONE {
            get {
                return ResourceManager.GetString("ID_TONE", resourceCulture);
            }
        }
        
        public static string ID_TONE_L {
            get {
                return ResourceManager.GetString("ID_TONE_L", resourceCulture);
            }
        }
        
        public static string ID_TRIPPED {
            get {
                return ResourceManager.GetString("ID_TRIPPED", resourceCulture);
            }
        }
    }
}
