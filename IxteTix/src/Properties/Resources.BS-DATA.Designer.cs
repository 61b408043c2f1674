namespace IxteTix.Properties {
    public partial class Resources {
        
        public static string BS_L_AL_PA_DELTA_SUP {
            get {
                return ResourceManager.GetString("BS_L_AL_PA_DELTA_SUP", resourceCulture);
            }
        }
        
        public static string BS_L_AL_PA_INIT {
            get {
                return ResourceManager.GetString("BS_L_AL_PA_INIT", resourceCulture);
            }
        }
        
        public static string BS_L_AL_PA_INIT_Q {
            get {
                return ResourceManager.GetString("BS_L_AL_PA_INIT_Q", resourceCulture);
            }
        }
        
        public static string BS_L_AL_PA_TYPE {
            get {
                return ResourceManager.GetString("BS_L_AL_PA_TYPE", resourceCulture);
            }
        }
        
        public static string BS_L_BOOST_QA_SENSORS {
            get {
                return ResourceManager.GetString("BS_L_BOOST_QA_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_L_BOOST_QA_SENSORS_HIGH {
            get {
                return ResourceManager.GetString("BS_L_BOOST_QA_SENSORS_HIGH", resourceCulture);
            }
        }
        
        public static string BS_L_BOOST_QA_SENSORS_LOW {
            get {
                return ResourceManager.GetString("BS_L_BOOST_QA_SENSORS_LOW", resourceCulture);
            }
        }
        
        public static string BS_L_BUS {
            get {
                return ResourceManager.GetString("BS_L_BUS", resourceCulture);
            }
        }
        
        public static string BS_L_CA {
            get {
                return ResourceManager.GetString("BS_L_CA", resourceCulture);
            }
        }
        
        public static string BS_L_CA_Q1 {
            get {
                return ResourceManager.GetString("BS_L_CA_Q1", resourceCulture);
            }
        }
        
        public static string BS_L_CA_Q2 {
            get {
                return ResourceManager.GetString("BS_L_CA_Q2", resourceCulture);
            }
        }
        
        public static string BS_L_CA_Q3 {
            get {
                return ResourceManager.GetString("BS_L_CA_Q3", resourceCulture);
            }
        }
        
        public static string BS_L_COMMISSIONING_DONE {
            get {
                return ResourceManager.GetString("BS_L_COMMISSIONING_DONE", resourceCulture);
            }
        }
        
        public static string BS_L_CP {
            get {
                return ResourceManager.GetString("BS_L_CP", resourceCulture);
            }
        }
        
        public static string BS_L_CP_FLOW {
            get {
                return ResourceManager.GetString("BS_L_CP_FLOW", resourceCulture);
            }
        }
        
        public static string BS_L_CP_INIT {
            get {
                return ResourceManager.GetString("BS_L_CP_INIT", resourceCulture);
            }
        }
        
        public static string BS_L_CP_INIT_MODE {
            get {
                return ResourceManager.GetString("BS_L_CP_INIT_MODE", resourceCulture);
            }
        }
        
        public static string BS_L_CP_INIT_REF_PA {
            get {
                return ResourceManager.GetString("BS_L_CP_INIT_REF_PA", resourceCulture);
            }
        }
        
        public static string BS_L_CP_INIT_REF_PA_EXH {
            get {
                return ResourceManager.GetString("BS_L_CP_INIT_REF_PA_EXH", resourceCulture);
            }
        }
        
        public static string BS_L_CP_INIT_REF_PA_SUP {
            get {
                return ResourceManager.GetString("BS_L_CP_INIT_REF_PA_SUP", resourceCulture);
            }
        }
        
        public static string BS_L_CP_INIT_REF_Q {
            get {
                return ResourceManager.GetString("BS_L_CP_INIT_REF_Q", resourceCulture);
            }
        }
        
        public static string BS_L_CP_INIT_REF_Q_EXH {
            get {
                return ResourceManager.GetString("BS_L_CP_INIT_REF_Q_EXH", resourceCulture);
            }
        }
        
        public static string BS_L_CP_INIT_REF_Q_SUP {
            get {
                return ResourceManager.GetString("BS_L_CP_INIT_REF_Q_SUP", resourceCulture);
            }
        }
        
        public static string BS_L_CP_INIT_REF_V_EXH {
            get {
                return ResourceManager.GetString("BS_L_CP_INIT_REF_V_EXH", resourceCulture);
            }
        }
        
        public static string BS_L_CP_INIT_REF_V_SUP {
            get {
                return ResourceManager.GetString("BS_L_CP_INIT_REF_V_SUP", resourceCulture);
            }
        }
        
        public static string BS_L_CP_SENSOR_TYPE {
            get {
                return ResourceManager.GetString("BS_L_CP_SENSOR_TYPE", resourceCulture);
            }
        }
        
        public static string BS_L_CT {
            get {
                return ResourceManager.GetString("BS_L_CT", resourceCulture);
            }
        }
        
        public static string BS_L_CT_TIME {
            get {
                return ResourceManager.GetString("BS_L_CT_TIME", resourceCulture);
            }
        }
        
        public static string BS_L_EXCHANGER_TYPE {
            get {
                return ResourceManager.GetString("BS_L_EXCHANGER_TYPE", resourceCulture);
            }
        }
        
        public static string BS_L_EXH_SUP_RATIO {
            get {
                return ResourceManager.GetString("BS_L_EXH_SUP_RATIO", resourceCulture);
            }
        }
        
        public static string BS_L_FAN_TYPE {
            get {
                return ResourceManager.GetString("BS_L_FAN_TYPE", resourceCulture);
            }
        }
        
        public static string BS_L_FILTERS_PA_SENSORS {
            get {
                return ResourceManager.GetString("BS_L_FILTERS_PA_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_L_LANGUAGE {
            get {
                return ResourceManager.GetString("BS_L_LANGUAGE", resourceCulture);
            }
        }
        
        public static string BS_L_LS_OUT_STOP_INF {
            get {
                return ResourceManager.GetString("BS_L_LS_OUT_STOP_INF", resourceCulture);
            }
        }
        
        public static string BS_L_LS_OUT_STOP_SUP {
            get {
                return ResourceManager.GetString("BS_L_LS_OUT_STOP_SUP", resourceCulture);
            }
        }
        
        public static string BS_L_LS_Q_AT_OUT_MAX {
            get {
                return ResourceManager.GetString("BS_L_LS_Q_AT_OUT_MAX", resourceCulture);
            }
        }
        
        public static string BS_L_LS_Q_AT_OUT_MIN {
            get {
                return ResourceManager.GetString("BS_L_LS_Q_AT_OUT_MIN", resourceCulture);
            }
        }
        
        public static string BS_L_LS_Q_AT_VMAX {
            get {
                return ResourceManager.GetString("BS_L_LS_Q_AT_VMAX", resourceCulture);
            }
        }
        
        public static string BS_L_LS_Q_AT_VMIN {
            get {
                return ResourceManager.GetString("BS_L_LS_Q_AT_VMIN", resourceCulture);
            }
        }
        
        public static string BS_L_LS_QA_SENSORS {
            get {
                return ResourceManager.GetString("BS_L_LS_QA_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_L_LS_QA_SENSORS_ANALOGUE {
            get {
                return ResourceManager.GetString("BS_L_LS_QA_SENSORS_ANALOGUE", resourceCulture);
            }
        }
        
        public static string BS_L_LS_QA_SENSORS_COM {
            get {
                return ResourceManager.GetString("BS_L_LS_QA_SENSORS_COM", resourceCulture);
            }
        }
        
        public static string BS_L_LS_QA_SENSORS_TYPE {
            get {
                return ResourceManager.GetString("BS_L_LS_QA_SENSORS_TYPE", resourceCulture);
            }
        }
        
        public static string BS_L_LS_VMAX {
            get {
                return ResourceManager.GetString("BS_L_LS_VMAX", resourceCulture);
            }
        }
        
        public static string BS_L_LS_VMAX_SENSOR {
            get {
                return ResourceManager.GetString("BS_L_LS_VMAX_SENSOR", resourceCulture);
            }
        }
        
        public static string BS_L_LS_VMIN {
            get {
                return ResourceManager.GetString("BS_L_LS_VMIN", resourceCulture);
            }
        }
        
        public static string BS_L_LS_VMIN_SENSOR {
            get {
                return ResourceManager.GetString("BS_L_LS_VMIN_SENSOR", resourceCulture);
            }
        }
        
        public static string BS_L_MEASURE_QA_SENSORS {
            get {
                return ResourceManager.GetString("BS_L_MEASURE_QA_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_L_OFF {
            get {
                return ResourceManager.GetString("BS_L_OFF", resourceCulture);
            }
        }
        
        public static string BS_L_OUT_MAX {
            get {
                return ResourceManager.GetString("BS_L_OUT_MAX", resourceCulture);
            }
        }
        
        public static string BS_L_OUT_MAX_SENSOR {
            get {
                return ResourceManager.GetString("BS_L_OUT_MAX_SENSOR", resourceCulture);
            }
        }
        
        public static string BS_L_OUT_MIN {
            get {
                return ResourceManager.GetString("BS_L_OUT_MIN", resourceCulture);
            }
        }
        
        public static string BS_L_OUT_MIN_SENSOR {
            get {
                return ResourceManager.GetString("BS_L_OUT_MIN_SENSOR", resourceCulture);
            }
        }
        
        public static string BS_L_PA_SENSORS_ANALOGUE {
            get {
                return ResourceManager.GetString("BS_L_PA_SENSORS_ANALOGUE", resourceCulture);
            }
        }
        
        public static string BS_L_PX_TYPE {
            get {
                return ResourceManager.GetString("BS_L_PX_TYPE", resourceCulture);
            }
        }
        
        public static string BS_L_Q_FANS {
            get {
                return ResourceManager.GetString("BS_L_Q_FANS", resourceCulture);
            }
        }
        
        public static string BS_L_Q_UNIT {
            get {
                return ResourceManager.GetString("BS_L_Q_UNIT", resourceCulture);
            }
        }
        
        public static string BS_L_REGISTER {
            get {
                return ResourceManager.GetString("BS_L_REGISTER", resourceCulture);
            }
        }
        
        public static string BS_L_RX_TYPE_CTRL {
            get {
                return ResourceManager.GetString("BS_L_RX_TYPE_CTRL", resourceCulture);
            }
        }
        
        public static string BS_L_SAT_IO {
            get {
                return ResourceManager.GetString("BS_L_SAT_IO", resourceCulture);
            }
        }
        
        public static string BS_L_SAT_RELAY {
            get {
                return ResourceManager.GetString("BS_L_SAT_RELAY", resourceCulture);
            }
        }
        
        public static string BS_L_SENSORS {
            get {
                return ResourceManager.GetString("BS_L_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_L_SLEEP_FACTOR {
            get {
                return ResourceManager.GetString("BS_L_SLEEP_FACTOR", resourceCulture);
            }
        }
        
        public static string BS_L_TQ {
            get {
                return ResourceManager.GetString("BS_L_TQ", resourceCulture);
            }
        }
        
        public static string BS_L_TQ_Q1 {
            get {
                return ResourceManager.GetString("BS_L_TQ_Q1", resourceCulture);
            }
        }
        
        public static string BS_L_TQ_Q2 {
            get {
                return ResourceManager.GetString("BS_L_TQ_Q2", resourceCulture);
            }
        }
        
        public static string BS_L_TQ_Q3 {
            get {
                return ResourceManager.GetString("BS_L_TQ_Q3", resourceCulture);
            }
        }
        
        public static string BS_L_UNIT_SIZE {
            get {
                return ResourceManager.GetString("BS_L_UNIT_SIZE", resourceCulture);
            }
        }
        
        public static string BS_L_UNIT_TYPE {
            get {
                return ResourceManager.GetString("BS_L_UNIT_TYPE", resourceCulture);
            }
        }
        
        public static string BS_L_VMAX {
            get {
                return ResourceManager.GetString("BS_L_VMAX", resourceCulture);
            }
        }
        
        public static string BS_L_VMIN {
            get {
                return ResourceManager.GetString("BS_L_VMIN", resourceCulture);
            }
        }
        
        public static string BS_L_WORK_MODE {
            get {
                return ResourceManager.GetString("BS_L_WORK_MODE", resourceCulture);
            }
        }
        
        public static string BS_NORWEGIAN_LANGUAGE {
            get {
                return ResourceManager.GetString("BS_NORWEGIAN_LANGUAGE", resourceCulture);
            }
        }
        
        public static string BS_PA_CP_INIT_MODE {
            get {
                return ResourceManager.GetString("BS_PA_CP_INIT_MODE", resourceCulture);
            }
        }
        
        public static string BS_POLISH_LANGUAGE {
            get {
                return ResourceManager.GetString("BS_POLISH_LANGUAGE", resourceCulture);
            }
        }
        
        public static string BS_Q_CP_INIT_MODE {
            get {
                return ResourceManager.GetString("BS_Q_CP_INIT_MODE", resourceCulture);
            }
        }
        
        public static string BS_S_ADDRESS {
            get {
                return ResourceManager.GetString("BS_S_ADDRESS", resourceCulture);
            }
        }
        
        public static string BS_S_AL_FIRE {
            get {
                return ResourceManager.GetString("BS_S_AL_FIRE", resourceCulture);
            }
        }
        
        public static string BS_S_AL_FIRE_AUTORESET {
            get {
                return ResourceManager.GetString("BS_S_AL_FIRE_AUTORESET", resourceCulture);
            }
        }
        
        public static string BS_S_AL_FIRE_CONTACT_TYPE {
            get {
                return ResourceManager.GetString("BS_S_AL_FIRE_CONTACT_TYPE", resourceCulture);
            }
        }
        
        public static string BS_S_AL_FIRE_Q {
            get {
                return ResourceManager.GetString("BS_S_AL_FIRE_Q", resourceCulture);
            }
        }
        
        public static string BS_S_AL_FIRE_Q_EXH {
            get {
                return ResourceManager.GetString("BS_S_AL_FIRE_Q_EXH", resourceCulture);
            }
        }
        
        public static string BS_S_AL_FIRE_Q_SUP {
            get {
                return ResourceManager.GetString("BS_S_AL_FIRE_Q_SUP", resourceCulture);
            }
        }
        
        public static string BS_S_AL_MAINT {
            get {
                return ResourceManager.GetString("BS_S_AL_MAINT", resourceCulture);
            }
        }
        
        public static string BS_S_AL_MAINT_12 {
            get {
                return ResourceManager.GetString("BS_S_AL_MAINT_12", resourceCulture);
            }
        }
        
        public static string BS_S_AL_MAINT_3 {
            get {
                return ResourceManager.GetString("BS_S_AL_MAINT_3", resourceCulture);
            }
        }
        
        public static string BS_S_AL_PA {
            get {
                return ResourceManager.GetString("BS_S_AL_PA", resourceCulture);
            }
        }
        
        public static string BS_S_AL_PA_DELTA {
            get {
                return ResourceManager.GetString("BS_S_AL_PA_DELTA", resourceCulture);
            }
        }
        
        public static string BS_S_AL_PA_DELTA_EXH {
            get {
                return ResourceManager.GetString("BS_S_AL_PA_DELTA_EXH", resourceCulture);
            }
        }
        
        public static string BS_S_AL_PA_DELTA_SUP {
            get {
                return ResourceManager.GetString("BS_S_AL_PA_DELTA_SUP", resourceCulture);
            }
        }
        
        public static string BS_S_AL_PA_INIT {
            get {
                return ResourceManager.GetString("BS_S_AL_PA_INIT", resourceCulture);
            }
        }
        
        public static string BS_S_AL_PA_INIT_Q {
            get {
                return ResourceManager.GetString("BS_S_AL_PA_INIT_Q", resourceCulture);
            }
        }
        
        public static string BS_S_AL_PA_TYPE {
            get {
                return ResourceManager.GetString("BS_S_AL_PA_TYPE", resourceCulture);
            }
        }
        
        public static string BS_S_BOOST_QA_SENSORS {
            get {
                return ResourceManager.GetString("BS_S_BOOST_QA_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_S_BOOST_QA_SENSORS_HIGH {
            get {
                return ResourceManager.GetString("BS_S_BOOST_QA_SENSORS_HIGH", resourceCulture);
            }
        }
        
        public static string BS_S_BOOST_QA_SENSORS_INFO {
            get {
                return ResourceManager.GetString("BS_S_BOOST_QA_SENSORS_INFO", resourceCulture);
            }
        }
        
        public static string BS_S_BOOST_QA_SENSORS_LOW {
            get {
                return ResourceManager.GetString("BS_S_BOOST_QA_SENSORS_LOW", resourceCulture);
            }
        }
        
        public static string BS_S_BUS {
            get {
                return ResourceManager.GetString("BS_S_BUS", resourceCulture);
            }
        }
        
        public static string BS_S_CA {
            get {
                return ResourceManager.GetString("BS_S_CA", resourceCulture);
            }
        }
        
        public static string BS_S_CA_Q1 {
            get {
                return ResourceManager.GetString("BS_S_CA_Q1", resourceCulture);
            }
        }
        
        public static string BS_S_CA_Q2 {
            get {
                return ResourceManager.GetString("BS_S_CA_Q2", resourceCulture);
            }
        }
        
        public static string BS_S_CA_Q3 {
            get {
                return ResourceManager.GetString("BS_S_CA_Q3", resourceCulture);
            }
        }
        
        public static string BS_S_COMMISSIONING_DONE {
            get {
                return ResourceManager.GetString("BS_S_COMMISSIONING_DONE", resourceCulture);
            }
        }
        
        public static string BS_S_CP {
            get {
                return ResourceManager.GetString("BS_S_CP", resourceCulture);
            }
        }
        
        public static string BS_S_CP_F {
            get {
                return ResourceManager.GetString("BS_S_CP_F", resourceCulture);
            }
        }
        
        public static string BS_S_CP_FLOW {
            get {
                return ResourceManager.GetString("BS_S_CP_FLOW", resourceCulture);
            }
        }
        
        public static string BS_S_CP_INIT {
            get {
                return ResourceManager.GetString("BS_S_CP_INIT", resourceCulture);
            }
        }
        
        public static string BS_S_CP_INIT_MODE {
            get {
                return ResourceManager.GetString("BS_S_CP_INIT_MODE", resourceCulture);
            }
        }
        
        public static string BS_S_CP_INIT_REF {
            get {
                return ResourceManager.GetString("BS_S_CP_INIT_REF", resourceCulture);
            }
        }
        
        public static string BS_S_CP_INIT_REF_PA_EXH {
            get {
                return ResourceManager.GetString("BS_S_CP_INIT_REF_PA_EXH", resourceCulture);
            }
        }
        
        public static string BS_S_CP_INIT_REF_PA_SUP {
            get {
                return ResourceManager.GetString("BS_S_CP_INIT_REF_PA_SUP", resourceCulture);
            }
        }
        
        public static string BS_S_CP_INIT_REF_Q {
            get {
                return ResourceManager.GetString("BS_S_CP_INIT_REF_Q", resourceCulture);
            }
        }
        
        public static string BS_S_CP_INIT_REF_Q_EXH {
            get {
                return ResourceManager.GetString("BS_S_CP_INIT_REF_Q_EXH", resourceCulture);
            }
        }
        
        public static string BS_S_CP_INIT_REF_Q_SUP {
            get {
                return ResourceManager.GetString("BS_S_CP_INIT_REF_Q_SUP", resourceCulture);
            }
        }
        
        public static string BS_S_CP_INIT_REF_V_EXH {
            get {
                return ResourceManager.GetString("BS_S_CP_INIT_REF_V_EXH", resourceCulture);
            }
        }
        
        public static string BS_S_CP_INIT_REF_V_SUP {
            get {
                return ResourceManager.GetString("BS_S_CP_INIT_REF_V_SUP", resourceCulture);
            }
        }
        
        public static string BS_S_CP_PA_ALGORYTHM {
            get {
                return ResourceManager.GetString("BS_S_CP_PA_ALGORYTHM", resourceCulture);
            }
        }
        
        public static string BS_S_CP_PA_REF {
            get {
                return ResourceManager.GetString("BS_S_CP_PA_REF", resourceCulture);
            }
        }
        
        public static string BS_S_CP_PA_SENSORS {
            get {
                return ResourceManager.GetString("BS_S_CP_PA_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_S_CP_SENSOR_TYPE {
            get {
                return ResourceManager.GetString("BS_S_CP_SENSOR_TYPE", resourceCulture);
            }
        }
        
        public static string BS_S_CT {
            get {
                return ResourceManager.GetString("BS_S_CT", resourceCulture);
            }
        }
        
        public static string BS_S_CT_TIME {
            get {
                return ResourceManager.GetString("BS_S_CT_TIME", resourceCulture);
            }
        }
        
        public static string BS_S_EXCHANGER_TYPE {
            get {
                return ResourceManager.GetString("BS_S_EXCHANGER_TYPE", resourceCulture);
            }
        }
        
        public static string BS_S_EXH_SUP_RATIO {
            get {
                return ResourceManager.GetString("BS_S_EXH_SUP_RATIO", resourceCulture);
            }
        }
        
        public static string BS_S_FAN_TYPE {
            get {
                return ResourceManager.GetString("BS_S_FAN_TYPE", resourceCulture);
            }
        }
        
        public static string BS_S_FANS_POSITION {
            get {
                return ResourceManager.GetString("BS_S_FANS_POSITION", resourceCulture);
            }
        }
        
        public static string BS_S_FILTERS_PA_SENSORS {
            get {
                return ResourceManager.GetString("BS_S_FILTERS_PA_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_S_FILTERS_PA_SENSORS_INFO {
            get {
                return ResourceManager.GetString("BS_S_FILTERS_PA_SENSORS_INFO", resourceCulture);
            }
        }
        
        public static string BS_S_LANGUAGE {
            get {
                return ResourceManager.GetString("BS_S_LANGUAGE", resourceCulture);
            }
        }
        
        public static string BS_S_LS {
            get {
                return ResourceManager.GetString("BS_S_LS", resourceCulture);
            }
        }
        
        public static string BS_S_LS_OUT_STOP_INF {
            get {
                return ResourceManager.GetString("BS_S_LS_OUT_STOP_INF", resourceCulture);
            }
        }
        
        public static string BS_S_LS_OUT_STOP_SUP {
            get {
                return ResourceManager.GetString("BS_S_LS_OUT_STOP_SUP", resourceCulture);
            }
        }
        
        public static string BS_S_LS_Q_AT_OUT_MAX {
            get {
                return ResourceManager.GetString("BS_S_LS_Q_AT_OUT_MAX", resourceCulture);
            }
        }
        
        public static string BS_S_LS_Q_AT_OUT_MIN {
            get {
                return ResourceManager.GetString("BS_S_LS_Q_AT_OUT_MIN", resourceCulture);
            }
        }
        
        public static string BS_S_LS_Q_AT_VMAX {
            get {
                return ResourceManager.GetString("BS_S_LS_Q_AT_VMAX", resourceCulture);
            }
        }
        
        public static string BS_S_LS_Q_AT_VMIN {
            get {
                return ResourceManager.GetString("BS_S_LS_Q_AT_VMIN", resourceCulture);
            }
        }
        
        public static string BS_S_LS_QA_SENSORS {
            get {
                return ResourceManager.GetString("BS_S_LS_QA_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_S_LS_QA_SENSORS_INFO {
            get {
                return ResourceManager.GetString("BS_S_LS_QA_SENSORS_INFO", resourceCulture);
            }
        }
        
        public static string BS_S_LS_QA_SENSORS_INFO_RESET {
            get {
                return ResourceManager.GetString("BS_S_LS_QA_SENSORS_INFO_RESET", resourceCulture);
            }
        }
        
        public static string BS_S_LS_QA_SENSORS_Q {
            get {
                return ResourceManager.GetString("BS_S_LS_QA_SENSORS_Q", resourceCulture);
            }
        }
        
        public static string BS_S_LS_VMAX {
            get {
                return ResourceManager.GetString("BS_S_LS_VMAX", resourceCulture);
            }
        }
        
        public static string BS_S_LS_VMIN {
            get {
                return ResourceManager.GetString("BS_S_LS_VMIN", resourceCulture);
            }
        }
        
        public static string BS_S_MEASURE_QA_SENSORS {
            get {
                return ResourceManager.GetString("BS_S_MEASURE_QA_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_S_MEASURE_QA_SENSORS_INFO {
            get {
                return ResourceManager.GetString("BS_S_MEASURE_QA_SENSORS_INFO", resourceCulture);
            }
        }
        
        public static string BS_S_OFF {
            get {
                return ResourceManager.GetString("BS_S_OFF", resourceCulture);
            }
        }
        
        public static string BS_S_OUT_MAX {
            get {
                return ResourceManager.GetString("BS_S_OUT_MAX", resourceCulture);
            }
        }
        
        public static string BS_S_OUT_MIN {
            get {
                return ResourceManager.GetString("BS_S_OUT_MIN", resourceCulture);
            }
        }
        
        public static string BS_S_PX_TYPE {
            get {
                return ResourceManager.GetString("BS_S_PX_TYPE", resourceCulture);
            }
        }
        
        public static string BS_S_Q_FANS {
            get {
                return ResourceManager.GetString("BS_S_Q_FANS", resourceCulture);
            }
        }
        
        public static string BS_S_Q_UNIT {
            get {
                return ResourceManager.GetString("BS_S_Q_UNIT", resourceCulture);
            }
        }
        
        public static string BS_S_REGISTER {
            get {
                return ResourceManager.GetString("BS_S_REGISTER", resourceCulture);
            }
        }
        
        public static string BS_S_RX_TYPE_CTRL {
            get {
                return ResourceManager.GetString("BS_S_RX_TYPE_CTRL", resourceCulture);
            }
        }
        
        public static string BS_S_SAT_IO {
            get {
                return ResourceManager.GetString("BS_S_SAT_IO", resourceCulture);
            }
        }
        
        public static string BS_S_SAT_RELAY {
            get {
                return ResourceManager.GetString("BS_S_SAT_RELAY", resourceCulture);
            }
        }
        
        public static string BS_S_SENSORS {
            get {
                return ResourceManager.GetString("BS_S_SENSORS", resourceCulture);
            }
        }
        
        public static string BS_S_SLEEP_FACTOR {
            get {
                return ResourceManager.GetString("BS_S_SLEEP_FACTOR", resourceCulture);
            }
        }
        
        public static string BS_S_TQ {
            get {
                return ResourceManager.GetString("BS_S_TQ", resourceCulture);
            }
        }
        
        public static string BS_S_TQ_Q1 {
            get {
                return ResourceManager.GetString("BS_S_TQ_Q1", resourceCulture);
            }
        }
        
        public static string BS_S_TQ_Q2 {
            get {
                return ResourceManager.GetString("BS_S_TQ_Q2", resourceCulture);
            }
        }
        
        public static string BS_S_TQ_Q3 {
            get {
                return ResourceManager.GetString("BS_S_TQ_Q3", resourceCulture);
            }
        }
        
        public static string BS_S_UNIT_SIZE {
            get {
                return ResourceManager.GetString("BS_S_UNIT_SIZE", resourceCulture);
            }
        }
        
        public static string BS_S_UNIT_TYPE {
            get {
                return ResourceManager.GetString("BS_S_UNIT_TYPE", resourceCulture);
            }
        }
        
        public static string BS_S_UNITS {
            get {
                return ResourceManager.GetString("BS_S_UNITS", resourceCulture);
            }
        }
        
        public static string BS_S_VMAX {
            get {
                return ResourceManager.GetString("BS_S_VMAX", resourceCulture);
            }
        }
        
        public static string BS_S_VMIN {
            get {
                return ResourceManager.GetString("BS_S_VMIN", resourceCulture);
            }
        }
        
        public static string BS_S_WORK_MODE {
            get {
                return ResourceManager.GetString("BS_S_WORK_MODE", resourceCulture);
            }
        }
        
        public static string BS_SPANISH_LANGUAGE {
            get {
                return ResourceManager.GetString("BS_SPANISH_LANGUAGE", resourceCulture);
            }
        }
        
        public static string BS_SUP_CP_FLOW {
            get {
                return ResourceManager.GetString("BS_SUP_CP_FLOW", resourceCulture);
            }
        }
        
        public static string BS_SWEDISH_LANGUAGE {
            get {
                return ResourceManager.GetString("BS_SWEDISH_LANGUAGE", resourceCulture);
            }
        }
        
        public static string CK_S_DAY_OF_WEEK_FRIDAY {
            get {
                return ResourceManager.GetString("CK_S_DAY_OF_WEEK_FRIDAY", resourceCulture);
            }
        }
        
        public static string CK_S_DAY_OF_WEEK_MONDAY {
            get {
                return ResourceManager.GetString("CK_S_DAY_OF_WEEK_MONDAY", resourceCulture);
            }
        }
        
        public static string CK_S_DAY_OF_WEEK_SATURDAY {
            get {
                return ResourceManager.GetString("CK_S_DAY_OF_WEEK_SATURDAY", resourceCulture);
            }
        }
        
        public static string CK_S_DAY_OF_WEEK_SUNDAY {
            get {
                return ResourceManager.GetString("CK_S_DAY_OF_WEEK_SUNDAY", resourceCulture);
            }
        }
        
        public static string CK_S_DAY_OF_WEEK_THURSDAY {
            get {
                return ResourceManager.GetString("CK_S_DAY_OF_WEEK_THURSDAY", resourceCulture);
            }
        }
        
        public static string CK_S_DAY_OF_WEEK_TUESDAY {
            get {
                return ResourceManager.GetString("CK_S_DAY_OF_WEEK_TUESDAY", resourceCulture);
            }
        }
        
        public static string CK_S_DAY_OF_WEEK_WEDNESDAY {
            get {
                return ResourceManager.GetString("CK_S_DAY_OF_WEEK_WEDNESDAY", resourceCulture);
            }
        }
        
        public static string CTL_SP_COMFORT {
            get {
                return ResourceManager.GetString("CTL_SP_COMFORT", resourceCulture);
            }
        }
        
        public static string CTL_SP_COMFORT_L {
            get {
                return ResourceManager.GetString("CTL_SP_COMFORT_L", resourceCulture);
            }
        }
        
        public static string CTL_SP_COOL {
            get {
                return ResourceManager.GetString("CTL_SP_COOL", resourceCulture);
            }
        }
        
        public static string CTL_SP_COOL_L {
            get {
                return ResourceManager.GetString("CTL_SP_COOL_L", resourceCulture);
            }
        }
        
        public static string CTL_SP_FREECOOL {
            get {
                return ResourceManager.GetString("CTL_SP_FREECOOL", resourceCulture);
            }
        }
        
        public static string CTL_SP_FREECOOL_L {
            get {
                return ResourceManager.GetString("CTL_SP_FREECOOL_L", resourceCulture);
            }
        }
        
        public static string CTL_SP_HEAT {
            get {
                return ResourceManager.GetString("CTL_SP_HEAT", resourceCulture);
            }
        }
        
        public static string CTL_SP_HEAT_L {
            get {
                return ResourceManager.GetString("CTL_SP_HEAT_L", resourceCulture);
            }
        }
        
        public static string CTL_SPEED_NORMAL {
            get {
                return ResourceManager.GetString("CTL_SPEED_NORMAL", resourceCulture);
            }
        }
        
        public static string CTL_SPEED_REDUCED {
            get {
                return ResourceManager.GetString("CTL_SPEED_REDUCED", resourceCulture);
            }
        }
        
        public static string CTL_START {
            get {
                return ResourceManager.GetString("CTL_START", resourceCulture);
            }
        }
        
        public static string CTL_STOP {
            get {
                return ResourceManager.GetString("CTL_STOP", resourceCulture);
            }
        }
        
        public static string DATA_LOG {
            get {
                return ResourceManager.GetString("DATA_LOG", resourceCulture);
            }
        }
        
        public static string DATA_LOG_L {
            get {
                return ResourceManager.GetString("DATA_LOG_L", resourceCulture);
            }
        }
        
        public static string DATA_SAVE {
            get {
                return ResourceManager.GetString("DATA_SAVE", resourceCulture);
            }
        }
        
        public static string DATA_SAVE_L {
            get {
                return ResourceManager.GetString("DATA_SAVE_L", resourceCulture);
            }
        }
        
        public static string DATA_WRITE {
            get {
                return ResourceManager.GetString("DATA_WRITE", resourceCulture);
            }
        }
    }
}
