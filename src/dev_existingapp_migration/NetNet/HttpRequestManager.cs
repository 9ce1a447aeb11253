namespace FT {
    /// <summary>
    /// The site's cookies.
    /// </summary>
    public static class HttpRequestManager {
        /// <summary>
        /// The cookie the browser sent under that name, or null.
        /// </summary>
        public static System.Web.HttpCookie getCookie(string strName) {
            return System.Web.HttpContext.Current.Request.Cookies[strName];
        }

        /// <summary>
        /// Sends a cookie that the browser keeps for that many days.
        /// </summary>
        public static void setCookie(string strName, string strValue, int intDays) {
            System.Web.HttpCookie cookie = new System.Web.HttpCookie(strName, strValue);
            cookie.Expires = System.DateTime.Now.AddDays(intDays);
            System.Web.HttpContext.Current.Response.Cookies.Add(cookie);
        }
    }
}
