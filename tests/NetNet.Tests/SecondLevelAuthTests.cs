using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Xunit;

namespace NetNet.Tests
{
    public class SecondLevelAuthTests
    {
        /// <summary>
        /// RFC 4226 HOTP, as the user's token computes it.
        /// </summary>
        private static string Hotp(string secretHex, long counter)
        {
            // The counter goes in as 8 big-endian bytes; BitConverter gives the platform byte
            // order, hence the reverse.
            byte[] message = BitConverter.GetBytes(counter);
            Array.Reverse(message);
            byte[] hash = new HMACSHA1(Convert.FromHexString(secretHex)).ComputeHash(message);
            int offset = hash[19] & 0xf;
            // The top bit is masked so the 31-bit value is never negative before taking six
            // digits.
            int code = ((hash[offset] & 0x7f) << 24) | (hash[offset + 1] << 16) | (hash[offset + 2] << 8) | hash[offset + 3];
            return (code % 1000000).ToString("D6");
        }

        private static string Authenticate(Browser browser, string otp1, string otp2 = null)
        {
            return browser.Post(new Dictionary<string, string> { ["txtOtp1"] = otp1, ["txtOtp2"] = otp2 }, "btnAuthenticate");
        }

        [Fact]
        public void TokenUserGetsTheOtpPanelAndLogsOnWithTheRightCode()
        {
            Browser browser = new Browser();
            browser.LogOn("TOKEN1");
            Assert.Contains("display:block", browser.Style("divSecondLevelAuth"));
            Assert.Contains("display:none", browser.Style("divLogin"));
            Assert.DoesNotContain(LogonTests.TradingWindow, browser.Html);

            // A wrong code does not move the counter, so counter 0 still matches afterwards.
            Assert.Contains("Invalid token password", Authenticate(browser, "000000"));
            Assert.Contains(LogonTests.TradingWindow, Authenticate(browser, Hotp("3132333435363738393031323334353637383930", 0)));
        }

        [Fact]
        public void TokenIsSynchronisedWithTwoConsecutiveCodes()
        {
            // The stub's Authenticate looks only 10 codes ahead, so codes 40 and 41 need
            // Synchronize, which scans 100. Afterwards the counter is 42.
            const string secret = "07123247e9de527202180148f909c2c3f7632dcd";
            Browser browser = new Browser();
            browser.LogOn("TOKEN2");
            Assert.Equal("", browser.Input("divSync"));
            browser.Post(null, eventTarget: "btnClickHere");
            Assert.NotEqual("", browser.Input("divSync"));

            Assert.Contains("Token synchronised successfully", Authenticate(browser, Hotp(secret, 40), Hotp(secret, 41)));
            // The second click hides the sync panel again, so the next post is a plain
            // authentication.
            browser.Post(null, eventTarget: "btnClickHere");
            Assert.Equal("", browser.Input("divSync"));
            Assert.Contains(LogonTests.TradingWindow, Authenticate(browser, Hotp(secret, 42)));
        }

        [Fact]
        public void ECipherCodeIsRegeneratedOnceInTheCoolingPeriodAndLogsOn()
        {
            Browser browser = new Browser();
            browser.LogOn("CIPHER1");
            Assert.Contains("Enter 2FA Password sent on", browser.Html);
            Assert.Contains("display:block", browser.Style("divGenPTN"));

            // Each regeneration replaces the code, so the outbox is read after this press. Its
            // last CIPHER1 line is time|group|user|code.
            Assert.Matches("Enter 2FA Password sent on\\s+on \\d\\d-[A-Z][a-z]{2}-\\d{4} at \\d\\d:\\d\\d:\\d\\d", browser.Post(null, "hpGenerateCipher"));
            string code = File.ReadAllLines(Path.Combine(Browser.WebRoot, "App_Data", "CipherOutbox.txt")).Last(line => line.Contains("|CIPHER1|")).Split('|')[3];
            // A second press within the 120-second cooling period is refused.
            Assert.Contains("You can regenerate the 2FA password after", browser.Post(null, "hpGenerateCipher"));

            Assert.Contains(LogonTests.TradingWindow, Authenticate(browser, code));
        }

        [Fact]
        public void WrongECipherCodesLockWithDateAndTime()
        {
            Browser browser = new Browser();
            browser.LogOn("CIPHER2");
            // Three wrong codes: the first leaves 2 attempts, the second 1, and the third locks.
            Assert.Contains("Invalid 2FA password. 2 attempt(s) left", Authenticate(browser, "000000"));
            Authenticate(browser, "000000");
            Assert.Matches("Your 2FA password is locked since \\d\\d-[A-Z][a-z]{2}-\\d{4} \\d\\d:\\d\\d:\\d\\d", Authenticate(browser, "000000"));
        }
    }
}
