namespace FT {
    /// <summary>
    /// Base of the site's pages.
    /// </summary>
    public class BasePage : System.Web.UI.Page {
        /// <summary>
        /// Folder of the site's scripts, relative to the pages.
        /// </summary>
        public const string JSFolder = "../JS/";

        /// <summary>
        /// As on .NET, a button of the default validation group runs the page's Validate() (Mono goes straight to the validators).
        /// </summary>
        public override void Validate(string validationGroup) {
            if (string.IsNullOrEmpty(validationGroup)) {
                this.Validate();
            }
            else {
                base.Validate(validationGroup);
            }
        }
    }
}
