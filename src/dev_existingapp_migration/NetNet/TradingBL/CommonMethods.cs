namespace FT.TradingBL {
    /// <summary>
    /// Helpers shared by the trading pages.
    /// </summary>
    public static class CommonMethods {
        /// <summary>
        /// Alphabet and key of the password encryption that the login page's script (JS/Login.js, EncryptPassword) applies.
        /// </summary>
        private const string PASSWORD_ALPHABET = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        private const string PASSWORD_KEY = "NetNet";

        /// <summary>
        /// Undoes the script's encryption of the password: each letter or digit was shifted along the alphabet by the key's letter.
        /// </summary>
        public static string Decryption(string strEncrypted) {
            System.Text.StringBuilder sbPlain = new System.Text.StringBuilder(strEncrypted.Length);
            for (int i = 0; i < strEncrypted.Length; i++) {
                int intPosition = PASSWORD_ALPHABET.IndexOf(strEncrypted[i]);
                if (intPosition < 0) {
                    sbPlain.Append(strEncrypted[i]);
                }
                else {
                    int intShift = PASSWORD_ALPHABET.IndexOf(PASSWORD_KEY[i % PASSWORD_KEY.Length]);
                    sbPlain.Append(PASSWORD_ALPHABET[(intPosition - intShift + PASSWORD_ALPHABET.Length) % PASSWORD_ALPHABET.Length]);
                }
            }
            return sbPlain.ToString();
        }

        public static string GetClientIpAddress(System.Web.UI.Page page) {
            return page.Request.UserHostAddress;
        }

        /// <summary>
        /// The text that a Base64 string encodes.
        /// </summary>
        public static string DecodeToBase64(string strBase64) {
            return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(strBase64));
        }

        /// <summary>
        /// Whether the application's cache holds that item.
        /// </summary>
        public static bool CacheCheck(string strCacheName) {
            return System.Web.HttpContext.Current.Cache[strCacheName] != null;
        }

        /// <summary>
        /// The product types' old and new names from the WebAdmin database, as "OLD:NEW;OLD:NEW".
        /// </summary>
        public static string GetOldNewProductTypeMapping() {
            Microsoft.Practices.EnterpriseLibrary.Data.Database GenDB = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase(FT.GenericBL.GenericConfigManager.WEBADMIN_CONN_STRING, true);
            System.Collections.Generic.List<string> lstMapping = new System.Collections.Generic.List<string>();
            foreach (System.Data.DataRow row in GenDB.ExecuteDataSet("stp_GetOldNewProductTypeMapping").Tables[0].Rows) {
                lstMapping.Add(row[0] + ":" + row[1]);
            }
            return string.Join(";", lstMapping.ToArray());
        }
    }
}
