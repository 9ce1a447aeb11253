namespace FT.GenericBL {
    /// <summary>
    /// The WebAdmin settings the site reads, from Web.config appSettings under the same names.
    /// </summary>
    public static class AdminConfigManager {
        public static string ECIPHER_TNC_FLAG { get { return ConfigManager.GetValue("ECIPHER_TNC_FLAG"); } }
        public static string VTS_User_Registration { get { return ConfigManager.GetValue("VTS_User_Registration"); } }
    }
}
