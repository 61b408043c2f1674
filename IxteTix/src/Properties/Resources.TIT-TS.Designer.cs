namespace IxteTix.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Esta clase fue generada automáticamente por la clase StronglyTypedResourceBuilder
    // a través de una herramienta como ResGen o Visual Studio.
    // Para agregar o quitar un miembro, edite el archivo .ResX y, a continuación, vuelva a ejecutar ResGen
    // con la opción /str o recompile su proyecto de VS.
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Alarmi.
        /// </summary>
        public static string TIT_S_ALARMS {
            get {
                return ResourceManager.GetString("TIT_S_ALARMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Panoramica.
        /// </summary>
        public static string TIT_S_DASHBOARD {
            get {
                return ResourceManager.GetString("TIT_S_DASHBOARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Esegui.
        /// </summary>
        public static string TIT_S_FUNCTIONS {
            get {
                return ResourceManager.GetString("TIT_S_FUNCTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manuali.
        /// </summary>
        public static string TIT_S_GUIDES {
            get {
                return ResourceManager.GetString("TIT_S_GUIDES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manutenzione.
        /// </summary>
        public static string TIT_S_MAINTENANCE {
            get {
                return ResourceManager.GetString("TIT_S_MAINTENANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installatore.
        /// </summary>
        public static string TIT_S_USER_PIN_INSTALLER {
            get {
                return ResourceManager.GetString("TIT_S_USER_PIN_INSTALLER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locale.
        /// </summary>
        public static string TIT_S_USER_PIN_LOCAL {
            get {
                return ResourceManager.GetString("TIT_S_USER_PIN_LOCAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service.
        /// </summary>
        public static string TIT_S_USER_PIN_SERVICE {
            get {
                return ResourceManager.GetString("TIT_S_USER_PIN_SERVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utenza.
        /// </summary>
        public static string TIT_S_USER_SELECTION {
            get {
                return ResourceManager.GetString("TIT_S_USER_SELECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allarmi.
        /// </summary>
        public static string TIT_T_ALARMS {
            get {
                return ResourceManager.GetString("TIT_T_ALARMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modo.
        /// </summary>
        public static string TS_CONTROL_MODE {
            get {
                return ResourceManager.GetString("TS_CONTROL_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inizio.
        /// </summary>
        public static string TS_START_TIME {
            get {
                return ResourceManager.GetString("TS_START_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1.
        /// </summary>
        public static string TS_TIME_SLOT_1 {
            get {
                return ResourceManager.GetString("TS_TIME_SLOT_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2.
        /// </summary>
        public static string TS_TIME_SLOT_2 {
            get {
                return ResourceManager.GetString("TS_TIME_SLOT_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3.
        /// </summary>
        public static string TS_TIME_SLOT_3 {
            get {
                return ResourceManager.GetString("TS_TIME_SLOT_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4.
        /// </summary>
        public static string TS_TIME_SLOT_4 {
            get {
                return ResourceManager.GetString("TS_TIME_SLOT_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 5.
        /// </summary>
        public static string TS_TIME_SLOT_5 {
            get {
                return ResourceManager.GetString("TS_TIME_SLOT_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 6.
        /// </summary>
        public static string TS_TIME_SLOT_6 {
            get {
                return ResourceManager.GetString("TS_TIME_SLOT_6", resourceCulture);
            }
        }
    }
}
