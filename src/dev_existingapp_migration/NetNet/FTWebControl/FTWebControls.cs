namespace FTWebControl {
    /// <summary>
    /// FT's web controls: the site's pages use them as the ASP.NET controls they extend.
    /// </summary>
    public class FTWebLiteral : System.Web.UI.WebControls.Literal {
    }

    public class FTWebLabel : System.Web.UI.WebControls.Label {
    }

    public class FTWebButton : System.Web.UI.WebControls.Button {
    }

    public class FTWebHyperLink : System.Web.UI.WebControls.HyperLink {
    }

    public class FTWebRequiredFieldValidator : System.Web.UI.WebControls.RequiredFieldValidator {
    }

    public class FTWebRegularExpressionValidator : System.Web.UI.WebControls.RegularExpressionValidator {
    }
}
