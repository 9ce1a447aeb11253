/*
 * Logon tests: a successful logon with proxy settings, the refusals for bad input and lock-out,
 * the forced change of an expired password, a second session for a user already logged on, and
 * logon by SSO link. OpenQueryString opens the protected query string of the change-password
 * redirect. It expects the layout salt (16 bytes), IV (16), AES-CBC ciphertext and a trailing
 * 32-byte HMAC-SHA256 tag, with both keys derived by PBKDF2 from the salt.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace NetNet.Tests
{
    public class LogonTests
    {
        /// <summary>
        /// The start of the script that a successful logon emits; the form and web-admin tests
        /// reuse it to tell success from refusal.
        /// </summary>
        public const string TradingWindow = "OpenWindow('../Trading/NetNet.aspx?";

        [Fact]
        public void LogsOnWithProxyAndStreamModeAndOpensTheTradingWindow()
        {
            Browser browser = new Browser();
            string html = browser.LogOn("USER1", new Dictionary<string, string> { ["chkUseProxy"] = "on", ["chkRememberProxy"] = "on", ["txtProxyIP"] = "127.0.0.1", ["txtProxyPort"] = "3128", ["txtProxyUid"] = "proxyuser", ["txtProxyPwd"] = "proxysecret", ["AppMode"] = "rStream", ["hidStreamMode"] = "true" });

            Assert.Contains("window.parent.location.replace('../Message.aspx');" + TradingWindow, html);
            // The check looks only at the 400 characters from the window opener onward, and
            // Substring throws if fewer remain. The proxy password and port must stay out of that
            // script, while the IP, port and user id come back as cookies because chkRememberProxy
            // was posted.
            string script = html.Substring(html.IndexOf(TradingWindow), 400);
            Assert.DoesNotContain("proxysecret", script);
            Assert.DoesNotContain("3128", script);
            Assert.Equal("127.0.0.1", browser.Cookie("NetNetProxyIP"));
            Assert.Equal("3128", browser.Cookie("NetNetProxyPort"));
            Assert.Equal("proxyuser", browser.Cookie("NetNetProxyUid"));
        }

        [Fact]
        public void RefusesEmptyFieldsWrongPasswordLockedAccountAndExpiredPassword()
        {
            Browser browser = new Browser();
            browser.Get();
            // A blank client id must be rejected before any logon, so the page must not contain
            // the trading-window script.
            Assert.Contains("Please enter User Id", browser.Post(new Dictionary<string, string> { ["txtGroupID"] = "NN01", ["txtClientID"] = "", ["txtPassword"] = Browser.Encrypt("Pass@123") }, "btnLogon"));
            Assert.DoesNotContain(TradingWindow, browser.Html);

            Dictionary<string, string> wrong = new Dictionary<string, string> { ["txtPassword"] = Browser.Encrypt("Wrong@123") };
            // Each LogOn fetches a fresh page and posts again. The first wrong password is
            // refused, and the third triggers the lock and its 30-second countdown script. After
            // that, even the correct password is refused.
            Assert.Contains("Invalid User Id or Password", browser.LogOn("LOCK1", wrong));
            browser.LogOn("LOCK1", wrong);
            string locked = browser.LogOn("LOCK1", wrong);
            Assert.Contains("Your account is locked. You will be taken to the Forgot Password page in 30 seconds", locked);
            Assert.Contains("UnlockAccount('30')", locked);
            Assert.Contains("Your account is locked", browser.LogOn("LOCK1"));

            // An expired password redirects with an opaque query string: neither the user id nor
            // ForceChange may appear in the clear, yet decoding must give back exactly these
            // parameters in this order.
            browser.LogOn("EXPIRED1");
            Assert.StartsWith("/ChangePassword.aspx?", browser.Location);
            Assert.DoesNotContain("EXPIRED1", browser.Location);
            Assert.DoesNotContain("ForceChange", browser.Location);
            Assert.Equal("Message=10007&ForceChange=1&UserId=EXPIRED1&GroupId=NN01&ClientIP=127.0.0.1", OpenQueryString(browser.Location.Substring("/ChangePassword.aspx?".Length)));
        }

        // What a page that is handed the query string does: checks the HMAC-SHA256 tag, then decrypts.
        private static string OpenQueryString(string data)
        {
            // Base64url is turned back into standard base64, and the padding is restored: a length
            // of 22 gives (4 - 2) % 4 = 2 '=' signs, and a length of 24 gives none.
            string base64 = data.Replace('-', '+').Replace('_', '/');
            byte[] all = Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
            // 64 bytes are derived with the first 16 bytes as salt: the first 32 are the AES key
            // and the last 32 are the HMAC key.
            byte[] keys = Rfc2898DeriveBytes.Pbkdf2("QUERYSTRING_KEY_PLACEHOLDER", all.AsSpan(0, 16), 10000, HashAlgorithmName.SHA256, 64);
            // The tag covers everything before it (salt, IV and ciphertext) and is checked before
            // anything is decrypted.
            Assert.Equal(all[^32..], HMACSHA256.HashData(keys[32..], all.AsSpan(0, all.Length - 32)));
            using Aes aes = Aes.Create();
            aes.Key = keys[..32];
            // The ciphertext lies between the IV and the tag, so its length is the total minus 64;
            // DecryptCbc removes the PKCS7 padding by default.
            return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(32, all.Length - 64), all.AsSpan(16, 16)));
        }

        [Fact]
        public void AlreadyLoggedOnAsksToForceTheOtherSessionOut()
        {
            // The first Browser stays logged on, so the second logon of FORCE1 meets an open
            // session and gets the force-login panel instead of the login panel.
            new Browser().LogOn("FORCE1");
            Browser second = new Browser();
            second.LogOn("FORCE1");
            Assert.Contains("already logged in from another session", second.Html);
            Assert.Contains("display:block", second.Style("divForceLogin"));
            Assert.Contains("display:none", second.Style("divLogin"));
            Assert.Contains(TradingWindow, second.Post(null, "btnYes"));

            Browser third = new Browser();
            third.LogOn("FORCE1");
            // Declining with btnNo leaves the other session in place and redirects back to the
            // login page.
            third.Post(null, "btnNo");
            Assert.Equal("/Login.aspx", third.Location);
        }

        [Fact]
        public void LogsOnBySsoLinkAndRefusesAWrongToken()
        {
            // uId and tkn are plain base64 of UTF-8 text; a GET with both logs on directly,
            // without the form.
            string user = Convert.ToBase64String(Encoding.UTF8.GetBytes("SSO1"));
            Assert.Contains(TradingWindow, new Browser().Get(Browser.LoginPage + "?uId=" + user + "&tkn=" + Convert.ToBase64String(Encoding.UTF8.GetBytes("SSO-TOKEN-1"))));

            Browser wrong = new Browser();
            string html = wrong.Get(Browser.LoginPage + "?uId=" + user + "&tkn=" + Convert.ToBase64String(Encoding.UTF8.GetBytes("SSO-TOKEN-2")));
            Assert.Contains("Invalid SSO token", html);
            Assert.DoesNotContain(TradingWindow, html);
        }
    }
}
