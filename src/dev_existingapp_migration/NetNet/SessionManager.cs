namespace FT {
    /// <summary>
    /// What the site keeps in the user's session.
    /// </summary>
    public static class SessionManager {
        /// <summary>
        /// The user that logged on in this session.
        /// </summary>
        public static FT.TradingBL.User GetLoggedinUser {
            get {
                return (FT.TradingBL.User)System.Web.HttpContext.Current.Session["NetNetUser"];
            }
        }

        public static void AddSession(string strName, object objValue) {
            System.Web.HttpContext.Current.Session[strName] = objValue;
        }
    }
}
