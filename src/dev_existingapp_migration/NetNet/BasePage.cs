namespace FT {
    /// <summary>
    /// Base of the site's pages.
    /// </summary>
    public class BasePage : System.Web.UI.Page {
        /// <summary>
        /// Folder of the site's scripts, relative to the pages.
        /// </summary>
        public const string JSFolder = "../JS/";
    }
}
