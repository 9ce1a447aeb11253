/*
 * Tests of the login form, each driven through its own Browser. A test fetches the page, posts the
 * form back with some fields changed and a button or auto-postback target, and then checks the
 * page, the cookies or the redirect that comes back. Each Browser has its own cookie jar, so a
 * language or remembered-id cookie is visible only to later requests from the same Browser.
 */
using System.Collections.Generic;
using Xunit;

namespace NetNet.Tests
{
    public class FormTests
    {
        [Fact]
        public void ClearEmptiesTheIdsAndSelectsRefreshMode()
        {
            Browser browser = new Browser();
            browser.Get();
            // Post starts from the fields the page rendered and overwrites them with these values
            // before pressing btnClear; the asserts then read the tags of the page that the post
            // returned.
            browser.Post(new Dictionary<string, string> { ["txtGroupID"] = "NN01", ["txtClientID"] = "USER1", ["txtPassword"] = "secret", ["AppMode"] = "rStream" }, "btnClear");
            Assert.Equal("", Browser.Attribute(browser.Input("txtClientID"), "value"));
            Assert.Equal("", Browser.Attribute(browser.Input("txtGroupID"), "value"));
            // Input returns the whole opening tag, so Contains("checked") tests whether the radio
            // button carries the attribute at all.
            Assert.Contains("checked", browser.Input("rRefresh"));
            Assert.DoesNotContain("checked", browser.Input("rStream"));
        }

        [Fact]
        public void HindiIsShownAndKeptByTheLanguageCookie()
        {
            const string hindiArea = "ऑनलाइन ट्रेडिंग";
            Browser browser = new Browser();
            browser.Get();
            // Only __EVENTTARGET is set and no button is pressed, which is how the dropdown's
            // auto-postback reaches the server.
            string html = browser.Post(new Dictionary<string, string> { ["ddlLanguage"] = "hi-IN" }, eventTarget: "ddlLanguage");
            Assert.Equal("hi-IN", browser.Cookie("Language"));
            Assert.Contains("पासवर्ड बदलें", html);
            Assert.Contains(hindiArea, html);

            // A plain GET from the same Browser sends the Language cookie back, so the page must
            // still come out in the language chosen above.
            html = browser.Get();
            Assert.Contains(hindiArea, html);
            Assert.Contains("पासवर्ड भूल गया", html);
            Assert.Matches("<option selected=\"selected\" value=\"hi-IN\">", html);

            html = browser.Post(new Dictionary<string, string> { ["ddlLanguage"] = "en-GB" }, eventTarget: "ddlLanguage");
            Assert.Contains("Change Password", html);
            Assert.DoesNotContain(hindiArea, html);
        }

        [Fact]
        public void RememberMyIdFillsTheIdsNextTime()
        {
            Browser browser = new Browser();
            // The checkbox is posted along with LogOn's own fields, which include group NN01; the
            // next GET is expected to refill both ids from the cookies that this response set.
            browser.LogOn("USER2", new Dictionary<string, string> { ["chkRememberMyId"] = "on" });
            browser.Get();
            Assert.Equal("USER2", Browser.Attribute(browser.Input("txtClientID"), "value"));
            Assert.Equal("NN01", Browser.Attribute(browser.Input("txtGroupID"), "value"));
        }

        [Fact]
        public void TermsShowAndOnPhonesEnableTheLogOnButton()
        {
            Browser desktop = new Browser();
            Assert.Contains("I have read and accept the terms and conditions", desktop.Get());
            Assert.Contains("display:block", desktop.Style("divTnC"));

            // The phone user agent gets the layout whose log-on button stays disabled until the
            // terms checkbox posts back as ticked.
            Browser phone = new Browser(Browser.Phone);
            phone.Get();
            Assert.Contains("disabled", phone.Input("btnLogon"));
            phone.Post(new Dictionary<string, string> { ["chkTnC"] = "on" }, eventTarget: "chkTnC");
            Assert.DoesNotContain("disabled", phone.Input("btnLogon"));
        }

        [Fact]
        public void ForgotPasswordGoesToTheDeviceForgotPasswordPage()
        {
            Browser desktop = new Browser();
            desktop.Get();
            // With null, the form goes back exactly as rendered. Redirects are not followed, so
            // Location holds the target that the server sent.
            desktop.Post(null, "btnRedirectFP");
            Assert.Equal("/ForgotPassword.aspx", desktop.Location);

            Browser phone = new Browser(Browser.Phone);
            phone.Get();
            phone.Post(null, "btnRedirectFP");
            Assert.Equal("/LBS/ForgotPasswordM.aspx", phone.Location);
        }

        [Fact]
        public void DesktopPasswordsAreDecryptedAndPhonePasswordsTakenPlain()
        {
            Browser desktop = new Browser();
            // LogOn sends the password encrypted by Login.js and marks it with hidEncryptPwd; a
            // trading-window script in the reply shows that the server decrypted it.
            Assert.Contains(LogonTests.TradingWindow, desktop.LogOn("USER3"));

            Browser phone = new Browser(Browser.Phone);
            phone.Get();
            // The phone post sends the password in plain text and without hidEncryptPwd; the
            // asserts expect a redirect to the phone password-policy page rather than the trading
            // window.
            phone.Post(new Dictionary<string, string> { ["txtGroupID"] = "NN01", ["txtClientID"] = "PHONE1", ["txtPassword"] = "Pass@123", ["chkTnC"] = "on" }, "btnLogon");
            Assert.Equal("/LBS/PasswordPolicyM.aspx", phone.Location);
        }
    }
}
