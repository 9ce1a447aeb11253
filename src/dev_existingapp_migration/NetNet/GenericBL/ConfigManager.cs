/*
 * Maps each site setting to a static property that reads Web.config appSettings under the same key
 * through GetValue, which turns an absent key into an empty string. String properties pass that
 * text on unchanged, while the int and bool properties convert it on every read.
 * NEWUSERREGISTRATION_WEBADMIN_URL is the only setting that can be overridden in memory, through a
 * static field shared by every request in the application domain. AdminConfigManager and
 * GenericConfigManager read their own settings through the same GetValue.
 */
namespace FT.GenericBL {
    /// <summary>
    /// The site's settings, read from Web.config appSettings under the same names.
    /// </summary>
    public static class ConfigManager {
        /// <summary>
        /// Null means no override, so the getter falls back to Web.config. Any non-null value, even
        /// an empty string, replaces the setting for every session until the field is set back to
        /// null or the application domain restarts.
        /// </summary>
        private static string strNewUserRegistrationUrl = null;

        /// <summary>
        /// The setting of that name, or an empty string when it is absent.
        /// </summary>
        internal static string GetValue(string strKey) {
            // The AppSettings indexer gives null for a missing key, and ?? turns that into an
            // empty string so callers can compare without a null check. For example, an absent
            // LOGIN_THROUGH_ODIN_STATUS yields "", which is not "N", so User treats the logon as
            // going through ODIN.
            return System.Configuration.ConfigurationManager.AppSettings[strKey] ?? string.Empty;
        }

        /// <summary>
        /// Every property reads appSettings again on each access and nothing is cached, so callers
        /// always get the current configuration value.
        /// </summary>
        public static string MAIN_PAGE_TITLE { get { return GetValue("MAIN_PAGE_TITLE"); } }
        public static string MAIN_PAGE_TITLE_LBS { get { return GetValue("MAIN_PAGE_TITLE_LBS"); } }
        public static string LOGIN_HEADER_TEXT { get { return GetValue("LOGIN_HEADER_TEXT"); } }
        public static string LOGIN_HEADER_TEXT_AUTH { get { return GetValue("LOGIN_HEADER_TEXT_AUTH"); } }
        /// <summary>
        /// Flags such as this one are returned as raw text and the callers compare them themselves,
        /// so the exact spelling and case in Web.config decide the outcome.
        /// </summary>
        public static string SHOW_PASSWORD_FLAG { get { return GetValue("SHOW_PASSWORD_FLAG"); } }
        public static string VK_ACTIVE_STATUS { get { return GetValue("VK_ACTIVE_STATUS"); } }
        public static string VK_CAPTION { get { return GetValue("VK_CAPTION"); } }
        public static string REMEMBER_ID_CAPTION { get { return GetValue("REMEMBER_ID_CAPTION"); } }
        public static string APP_MODE_FLAG { get { return GetValue("APP_MODE_FLAG"); } }
        public static string APP_MODE_CAPTION { get { return GetValue("APP_MODE_CAPTION"); } }
        public static string LITE_MODE_CAPTION { get { return GetValue("LITE_MODE_CAPTION"); } }
        public static string STREAM_MODE_CAPTION { get { return GetValue("STREAM_MODE_CAPTION"); } }
        public static string LOGIN_BUTTON_CAPTION { get { return GetValue("LOGIN_BUTTON_CAPTION"); } }
        public static string CLEAR_BUTTON_CAPTION { get { return GetValue("CLEAR_BUTTON_CAPTION"); } }
        public static string AUTHENTICATE_BUTTON_CAPTION { get { return GetValue("AUTHENTICATE_BUTTON_CAPTION"); } }
        public static string ECIPHER_PASSWORD_CAPTION { get { return GetValue("ECIPHER_PASSWORD_CAPTION"); } }
        public static string GENERATE_CIPHER_CAPTION { get { return GetValue("GENERATE_CIPHER_CAPTION"); } }
        public static string GENERAL_2FA_DISCLAIMER { get { return GetValue("GENERAL_2FA_DISCLAIMER"); } }
        public static string SEONDLEVELAUTH_OTP_CAPTION { get { return GetValue("SEONDLEVELAUTH_OTP_CAPTION"); } }
        public static string SEONDLEVELAUTH_SYNC_OTP_CAPTION { get { return GetValue("SEONDLEVELAUTH_SYNC_OTP_CAPTION"); } }
        public static string CONST_SECONDLEVEL_AUTH_STATUS { get { return GetValue("CONST_SECONDLEVEL_AUTH_STATUS"); } }
        public static string CONST_FORCE_LOGOUT { get { return GetValue("CONST_FORCE_LOGOUT"); } }
        public static string CONST_LANGUAGE_ALLOWED { get { return GetValue("CONST_LANGUAGE_ALLOWED"); } }
        public static string NETNET_ALLOWED_MULTILINGUAL { get { return GetValue("NETNET_ALLOWED_MULTILINGUAL"); } }
        public static string IS_LEGACY_WEBADMIN { get { return GetValue("IS_LEGACY_WEBADMIN"); } }
        public static string LOGIN_THROUGH_ODIN_STATUS { get { return GetValue("LOGIN_THROUGH_ODIN_STATUS"); } }
        public static string UD_NEWREG_LINK { get { return GetValue("UD_NEWREG_LINK"); } }
        public static string XPLAZA_ACTIVE_STATUS { get { return GetValue("XPLAZA_ACTIVE_STATUS"); } }
        public static string FT_RESERVED { get { return GetValue("FT_RESERVED"); } }
        public static string ACTIVEX_FLAG { get { return GetValue("ACTIVEX_FLAG"); } }
        public static string FORGOT_PWD_URL { get { return GetValue("FORGOT_PWD_URL"); } }
        public static string LBS_FORGOT_PWD_URL { get { return GetValue("LBS_FORGOT_PWD_URL"); } }
        public static string TABLET_FORGOT_PWD_URL { get { return GetValue("TABLET_FORGOT_PWD_URL"); } }
        public static string FORGOT_PWD_REDIRECT { get { return GetValue("FORGOT_PWD_REDIRECT"); } }
        public static string FORGOTPWD_AUTOREDIRECT_TIMEOUT { get { return GetValue("FORGOTPWD_AUTOREDIRECT_TIMEOUT"); } }
        public static string LBS_LOGIN_FAQ_FLAG { get { return GetValue("LBS_LOGIN_FAQ_FLAG"); } }
        public static string LBS_INNERPAGE_FOOTER_ACTIVATION { get { return GetValue("LBS_INNERPAGE_FOOTER_ACTIVATION"); } }
        public static string TERMS_AND_CONDITION_CHECK { get { return GetValue("TERMS_AND_CONDITION_CHECK"); } }
        public static string TERMS_AND_CONDITION_TEXT { get { return GetValue("TERMS_AND_CONDITION_TEXT"); } }
        public static string TERMS_AND_CONDITION_URL { get { return GetValue("TERMS_AND_CONDITION_URL"); } }
        public static string PASSWORD_SETTINGS_STATUS { get { return GetValue("PASSWORD_SETTINGS_STATUS"); } }
        public static string ADDENDUM_NOTICE_DISPLAY_FLAG { get { return GetValue("ADDENDUM_NOTICE_DISPLAY_FLAG"); } }
        public static string ADDENDUM_NOTICE_DISPLAY_URL { get { return GetValue("ADDENDUM_NOTICE_DISPLAY_URL"); } }

        /// <summary>
        /// Convert.ToInt32 parses the text using the current culture, so "8" gives 8. A missing key
        /// gives an empty string, which throws FormatException rather than yielding 0.
        /// </summary>
        public static int PASSWORD_LENGTH { get { return System.Convert.ToInt32(GetValue("PASSWORD_LENGTH")); } }
        public static int MIN_PASSWORD_LENGTH { get { return System.Convert.ToInt32(GetValue("MIN_PASSWORD_LENGTH")); } }
        public static int PTN_LENGTH { get { return System.Convert.ToInt32(GetValue("PTN_LENGTH")); } }
        public static int APPLICATION_MODE { get { return System.Convert.ToInt32(GetValue("APPLICATION_MODE")); } }

        /// <summary>
        /// Convert.ToBoolean accepts only "True" or "False" in any case. "Y", "1" or an absent key
        /// throws FormatException on every read.
        /// </summary>
        public static bool MAC_CAPTURE { get { return System.Convert.ToBoolean(GetValue("MAC_CAPTURE")); } }

        /// <summary>
        /// The new-registration address; a page may point it elsewhere for the rest of the application's life.
        /// </summary>
        public static string NEWUSERREGISTRATION_WEBADMIN_URL {
            get {
                // The override wins whenever it is non-null: after it is set to "~/Reg.aspx",
                // every later read returns that value, and assigning null brings back the
                // Web.config value.
                return strNewUserRegistrationUrl ?? GetValue("NEWUSERREGISTRATION_WEBADMIN_URL");
            }
            set {
                // This writes the shared static field, so the new address is seen by every request
                // in the application domain, not only by the current user's session.
                strNewUserRegistrationUrl = value;
            }
        }
    }
}
