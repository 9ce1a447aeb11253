namespace FT.GenericBL {
    /// <summary>
    /// The site's log, App_Data/NetNet.log.
    /// </summary>
    public static class ErrorLog {
        private static readonly object objLock = new object();

        /// <summary>
        /// Logs an exception, with its stack trace when strStackTraceStatus is ON.
        /// </summary>
        public static void WriteLog(string strPage, string strMethod, string strStackTraceStatus, System.Exception ex) {
            WriteLog(strPage, strMethod, (strStackTraceStatus == "ON") ? ex.ToString() : ex.Message);
        }

        public static void WriteLog(string strPage, string strMethod, string strMessage) {
            string strFile = System.IO.Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "App_Data", "NetNet.log");
            lock (objLock) {
                System.IO.File.AppendAllText(strFile, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strPage + " " + strMethod + ": " + strMessage + System.Environment.NewLine);
            }
        }
    }
}
