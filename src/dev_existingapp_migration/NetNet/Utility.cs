namespace FT {
    /// <summary>
    /// The pages' helpers: the device behind the request, the stylesheet, the login address, and the calls to the
    /// second-level authentication server.
    /// </summary>
    public static class Utility {
        private static readonly System.Text.RegularExpressions.Regex regexPhone = new System.Text.RegularExpressions.Regex("iPhone|iPod|Android.*Mobile|Windows Phone|BlackBerry|Opera Mini|IEMobile", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        private static readonly System.Text.RegularExpressions.Regex regexTablet = new System.Text.RegularExpressions.Regex("iPad|Tablet|Android|Kindle|Silk|PlayBook", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        private static string UserAgent {
            get {
                return System.Web.HttpContext.Current.Request.UserAgent ?? string.Empty;
            }
        }

        /// <summary>
        /// Whether the user agent is a phone's.
        /// </summary>
        public static bool IsMobileDevice() {
            return regexPhone.IsMatch(UserAgent);
        }

        /// <summary>
        /// Whether the user agent is a tablet's (asked only when it is not a phone's).
        /// </summary>
        public static bool IsTabletDevice() {
            return regexTablet.IsMatch(UserAgent);
        }

        /// <summary>
        /// Whether ASP.NET's browser definitions know the browser as a mobile device.
        /// </summary>
        public static bool DetectMobileDevice() {
            return System.Web.HttpContext.Current.Request.Browser.IsMobileDevice;
        }

        /// <summary>
        /// The link to a page's stylesheet in the CSS folder.
        /// </summary>
        public static string IncludeCSS(string strPageName) {
            return "<link href=\"../CSS/" + strPageName + ".css\" rel=\"stylesheet\" type=\"text/css\" />";
        }

        /// <summary>
        /// Back to the login: on phones the login page itself, else the site's Login.aspx.
        /// </summary>
        public static void RedirectToLogin(bool bMobile) {
            System.Web.HttpContext.Current.Response.Redirect(bMobile ? "~/Login/LoginDefault.aspx" : "~/Login.aspx", false);
        }

        /// <summary>
        /// A server date (yyyy-MM-dd) as the site shows dates (dd-MMM-yyyy).
        /// </summary>
        public static string ConvertToNormalDate(string strDate) {
            return System.DateTime.ParseExact(strDate, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture).ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Keeps in the session whether the user has passed the logon, for the trading pages.
        /// </summary>
        public static void SetAuthenticationStatus(bool bStatus) {
            FT.SessionManager.AddSession("AuthenticationStatus", bStatus);
        }

        /// <summary>
        /// Whether the user has second-level authentication; if so the logged-on user gets its vendor and eCipher state,
        /// and with bSendCipher an eCipher user is sent a code (the server's answer in CipherLoginMessage).
        /// </summary>
        public static bool CheckSeconLevelAuthStatus(string strUserId, string strGroupId, bool bSendCipher) {
            string strStatus = SecondLevelAuth.AuthServer.GetUserStatus(strUserId, strGroupId);
            if (strStatus == "") {
                return false;
            }
            string[] strFields = strStatus.Split('|');
            FT.TradingBL.User objUser = FT.SessionManager.GetLoggedinUser;
            objUser.VendorId = strFields[0];
            objUser.IsCipherLnkEnabled = (strFields[1] == "1");
            objUser.CipherValidity = System.Convert.ToInt32(strFields[2]);
            if (bSendCipher && (objUser.VendorId == "4")) {
                objUser.CipherLoginMessage = SecondLevelAuth.AuthServer.SendCipherCode(strUserId, strGroupId);
            }
            return true;
        }

        /// <summary>
        /// Checks a one-time password: "0|..." passed, else the server's refusal. bLogon marks the check at logon
        /// (the trading pages check codes for other actions too); the server answers both alike.
        /// </summary>
        public static string Authenticate(string strUserId, string strGroupId, string strPassword, bool bLogon, bool bSSOEnabled, string strSSOAppId, string strSSOInstanceId) {
            return SecondLevelAuth.AuthServer.Authenticate(strUserId, strGroupId, strPassword, bSSOEnabled, strSSOAppId, strSSOInstanceId);
        }

        public static string Synchronize(string strUserId, string strGroupId, string strPassword1, string strPassword2) {
            return SecondLevelAuth.AuthServer.Synchronize(strUserId, strGroupId, strPassword1, strPassword2);
        }

        public static string ReGenerateCipherCode(string strUserId, string strGroupId, string strChannel) {
            return SecondLevelAuth.AuthServer.ReGenerateCipherCode(strUserId, strGroupId, strChannel);
        }

        /// <summary>
        /// The logged-on user's eCipher cooling period: "flag|seconds|showTimer".
        /// </summary>
        public static string GetCipherCoolingPeriod() {
            FT.TradingBL.User objUser = FT.SessionManager.GetLoggedinUser;
            return SecondLevelAuth.AuthServer.GetCipherCoolingPeriod(objUser.UserId, objUser.GroupId);
        }
    }
}
