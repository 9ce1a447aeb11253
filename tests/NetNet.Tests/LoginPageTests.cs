/*
 * Checks what the login page renders on first load for desktop, phone and tablet user agents. The
 * title, the links, the language options and the messages are read from the raw HTML with regular
 * expressions. The footer's member and registration numbers are compared with the rows that the
 * database returns, so the test needs both the site and the database running.
 */
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace NetNet.Tests
{
    public class LoginPageTests
    {
        [Fact]
        public void OpensWithSettingsLinksAreaOneMessageAndRememberedIds()
        {
            Browser browser = new Browser();
            // The cookies are added before the first request, so the page sees them as ids that
            // were remembered on an earlier visit.
            browser.Cookies.Add(new System.Uri(Browser.Url), new Cookie("NetNetClientID", "USER9"));
            browser.Cookies.Add(new System.Uri(Browser.Url), new Cookie("NetNetGroupIdCookie", "NN09"));
            string html = browser.Get(Browser.LoginPage + "?Message=10009");

            Assert.Equal(HttpStatusCode.OK, browser.Response.StatusCode);
            Assert.Equal("Net.Net Online Trading", Regex.Match(html, "<title>\\s*(.*?)\\s*</title>").Groups[1].Value);
            Assert.Contains("Remember my ID", html);
            Assert.Equal("Log On", Browser.Attribute(browser.Input("btnLogon"), "value"));
            // The pattern allows only whitespace between the two options, so English must come
            // directly before Hindi.
            Assert.Matches("<option[^>]*value=\"en-GB\">English</option>\\s*<option[^>]*value=\"hi-IN\">Hindi</option>", html);
            Assert.EndsWith("ChangePassword.aspx?Message=", Browser.Attribute(browser.Input("ChangePassword"), "href"));
            Assert.EndsWith("ForgotPassword.aspx", Browser.Attribute(browser.Input("ForgotPassword"), "href"));
            Assert.Equal("javascript:openWindow('../EndUser/frmNewUserRegistration.aspx?mode=NUR')", Browser.Attribute(browser.Input("NewRegistration"), "onClick"));
            Assert.Contains("Your session has expired. Please log on again.", html);
            Assert.Equal("USER9", Browser.Attribute(browser.Input("txtClientID"), "value"));
            Assert.Equal("NN09", Browser.Attribute(browser.Input("txtGroupID"), "value"));
            Assert.Contains("VKType('A')", html);
            // No ORDER BY is given, so the rows at positions 0, 1 and 3 are whatever the function
            // returns in that order; columns 2 and 3 of each row must appear in the page's text.
            List<object[]> exchanges = Browser.Query("SELECT * FROM stp_GetBrokerInfo()");
            foreach (int nseBseMcx in new[] { 0, 1, 3 })
            {
                Assert.Contains("Member Id " + exchanges[nseBseMcx][2] + ",", html);
                Assert.Contains("Regn. No. " + exchanges[nseBseMcx][3] + ")", html);
            }
            // No leftover "%%=" may remain anywhere in the rendered page.
            Assert.DoesNotContain("%%=", html);
        }

        [Fact]
        public void PhonesGetTheLbsPageAndTabletsTheTabletLinks()
        {
            Browser phone = new Browser(Browser.Phone);
            Assert.Equal("LBS Mobile Trading", Regex.Match(phone.Get(), "<title>\\s*(.*?)\\s*</title>").Groups[1].Value);
            Assert.Contains("ChangePasswordM.aspx", Browser.Attribute(phone.Input("ChangePassword"), "href"));

            Browser tablet = new Browser(Browser.Tablet);
            // A tablet keeps the desktop title but gets links into the Tablet folder.
            Assert.Equal("Net.Net Online Trading", Regex.Match(tablet.Get(), "<title>\\s*(.*?)\\s*</title>").Groups[1].Value);
            Assert.EndsWith("Tablet/ChangePasswordTablet.aspx?Message=", Browser.Attribute(tablet.Input("ChangePassword"), "href"));
            Assert.EndsWith("Tablet/ForgotPasswordTablet.aspx", Browser.Attribute(tablet.Input("ForgotPassword"), "href"));
        }
    }
}
