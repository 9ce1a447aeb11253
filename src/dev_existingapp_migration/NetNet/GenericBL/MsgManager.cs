namespace FT.GenericBL {
    /// <summary>
    /// The site's message texts by code, read once from App_Data/Messages.txt ("CODE|text" lines).
    /// </summary>
    public static class MsgManager {
        private static System.Collections.Generic.Dictionary<string, string> dictMessages = null;
        private static readonly object objLock = new object();

        /// <summary>
        /// The text of that code, or an empty string for an unknown code.
        /// </summary>
        public static string GetMsgCodeValue(string strCode) {
            lock (objLock) {
                if (dictMessages == null) {
                    System.Collections.Generic.Dictionary<string, string> dictRead = new System.Collections.Generic.Dictionary<string, string>();
                    string strFile = System.IO.Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "App_Data", "Messages.txt");
                    foreach (string strLine in System.IO.File.ReadAllLines(strFile, System.Text.Encoding.UTF8)) {
                        int intSeparator = strLine.IndexOf('|');
                        if (intSeparator > 0) {
                            dictRead[strLine.Substring(0, intSeparator)] = strLine.Substring(intSeparator + 1);
                        }
                    }
                    dictMessages = dictRead;
                }
            }
            string strText;
            if (dictMessages.TryGetValue(strCode, out strText)) {
                return strText;
            }
            return string.Empty;
        }
    }
}
