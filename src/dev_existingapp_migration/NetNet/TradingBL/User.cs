namespace FT.TradingBL {
    /// <summary>
    /// A user of the trading site: the constructor sends the logon to the ODIN trading server and keeps its answer.
    /// </summary>
    public class User {
        /// <summary>
        /// The application that this site's SSO logons name.
        /// </summary>
        private const string SSO_APP_ID = "NETNET";
        private bool bInactiveUser;

        /// <summary>
        /// Logs the user on. strNewPassword and bSPWD belong to the password-change and terms logons of the rest of the site,
        /// bWebLogon marks a logon from the web site; the trading server answers a plain logon from the other fields.
        /// </summary>
        public User(string strUserId, string strPassword, string strNewPassword, string strGroupId, string strClientIP, int intAppMode, string strSessionId, bool bSPWD, bool bForceLogin, bool bLoginBySSOToken, string strSSOToken, bool bWebLogon) {
            this.UserId = strUserId;
            this.Password = strPassword;
            this.GroupId = strGroupId;
            this.SSOEnabled = bLoginBySSOToken;
            this.SSOTokenId = strSSOToken;
            this.SSOAPPId = SSO_APP_ID;
            this.SSOInstanceId = strSessionId;
            this.VendorId = string.Empty;
            this.CipherLoginMessage = string.Empty;
            this.LoginThroughOdin = (FT.GenericBL.ConfigManager.LOGIN_THROUGH_ODIN_STATUS != "N");
            this.OdinUser = this.LoginThroughOdin;
            string[] strAnswer = OdinServer.TradingServer.Logon(strUserId, strGroupId, strPassword, strClientIP, intAppMode, strSessionId, bForceLogin, bLoginBySSOToken, strSSOToken).Split('|');
            this.AuthCode = strAnswer[0];
            this.AuthMsg = strAnswer[1];
            if (strAnswer.Length > 2) {
                this.GroupId = strAnswer[2];
            }
            if (this.IsLogonSuccess) {
                this.UserCode = strAnswer[3];
                this.OCToken = strAnswer[4];
                this.StreamingAllowed = (strAnswer[5] == "Y");
                this.bInactiveUser = (strAnswer[6] == "Y");
            }
        }

        public string UserId { get; private set; }
        public string Password { get; private set; }
        public string GroupId { get; private set; }
        public string AuthCode { get; private set; }
        public string AuthMsg { get; private set; }
        public string UserCode { get; private set; }
        public string OCToken { get; private set; }
        public bool StreamingAllowed { get; private set; }
        public bool LoginThroughOdin { get; private set; }
        public bool OdinUser { get; private set; }
        public string ForceLogoutMsg { get; private set; }
        public string ClientIPAddress { get; set; }
        public bool SSOEnabled { get; private set; }
        public string SSOAPPId { get; private set; }
        public string SSOInstanceId { get; private set; }
        public string SSOTokenId { get; private set; }

        /// <summary>
        /// Set by the login page for the trading window: 1 refresh, 2 stream.
        /// </summary>
        public int LoginMode { get; set; }
        public string ManagerVersion { get; set; }
        public System.Data.DataTable ProductTypeNameMaping { get; set; }

        /// <summary>
        /// Second-level authentication, set by FT.Utility.CheckSeconLevelAuthStatus: vendor "1" token, "3" PTN, "4" eCipher.
        /// </summary>
        public string VendorId { get; set; }
        public bool IsCipherLnkEnabled { get; set; }
        public int CipherValidity { get; set; }
        public string CipherLoginMessage { get; set; }

        public bool IsLogonSuccess {
            get {
                return (this.AuthCode == "10000");
            }
        }

        public bool IsInactiveUser() {
            return this.bInactiveUser;
        }

        public void SendLogoutRequest() {
            OdinServer.TradingServer.Logout(this.UserId, this.GroupId, this.OCToken);
        }

        /// <summary>
        /// Logs out the user's other session: 0 when done, else the server's code with its message in ForceLogoutMsg.
        /// </summary>
        public int SendForceLogoutRequest() {
            string[] strAnswer = OdinServer.TradingServer.ForceLogout(this.UserId, this.GroupId).Split('|');
            this.ForceLogoutMsg = strAnswer[1];
            return System.Convert.ToInt32(strAnswer[0]);
        }

        /// <summary>
        /// Whether the user has saved the password settings in WebAdmin.
        /// </summary>
        public bool CheckPasswordSettings(string strUserId, string strGroupId) {
            Microsoft.Practices.EnterpriseLibrary.Data.Database GenDB = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase(FT.GenericBL.GenericConfigManager.WEBADMIN_CONN_STRING, true);
            return System.Convert.ToBoolean(GenDB.ExecuteDataSet("stp_CheckPasswordSettings", strUserId, strGroupId).Tables[0].Rows[0][0]);
        }
    }
}
