namespace FT.GenericBL {
    /// <summary>
    /// The settings shared by FT's applications, from Web.config appSettings under the same names.
    /// </summary>
    public static class GenericConfigManager {
        public static string EXCEPTION_STACKTRACE_STATUS { get { return ConfigManager.GetValue("EXCEPTION_STACKTRACE_STATUS"); } }
        public static string SINGLEINTERFACE_ACTIVE_STATUS { get { return ConfigManager.GetValue("SINGLEINTERFACE_ACTIVE_STATUS"); } }
        public static string WEBADMIN_CONN_STRING { get { return ConfigManager.GetValue("WEBADMIN_CONN_STRING"); } }
        public static bool TRADING_ACTIVE_STATUS { get { return System.Convert.ToBoolean(ConfigManager.GetValue("TRADING_ACTIVE_STATUS")); } }
    }
}
