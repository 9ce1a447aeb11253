/*
 * Tests of what a logon leaves in the database. A posted MAC address should add a row to
 * user_mac_address, while the value "undefined" should add none, and a pending addendum notice
 * should open its own page instead of the trading window.
 */
using System.Collections.Generic;
using Xunit;

namespace NetNet.Tests
{
    public class WebAdminTests
    {
        private static long MacRows(string user)
        {
            // count(*) is bigint in PostgreSQL, so the value comes back as long.
            return (long)Browser.Query("SELECT count(*) FROM user_mac_address WHERE user_id = @p0", user)[0][0];
        }

        [Fact]
        public void StoresThePostedMacAddressButNotAnUndefinedOne()
        {
            // Rows are counted before and after the logon, so rows left by earlier runs do not
            // matter.
            long before = MacRows("MAC1");
            new Browser().LogOn("MAC1", new Dictionary<string, string> { ["hidMACAdress"] = "00-1A-2B-3C-4D-5E" });
            // Newest first, so row 0 is the one that this logon added.
            List<object[]> rows = Browser.Query("SELECT group_id, mac_address FROM user_mac_address WHERE user_id = 'MAC1' ORDER BY captured_at DESC");
            Assert.Equal(before + 1, rows.Count);
            Assert.Equal("NN01", rows[0][0]);
            Assert.Equal("00-1A-2B-3C-4D-5E", rows[0][1]);

            long inactive = MacRows("INACTIVE1");
            // The logon must still succeed, but the row count must not change.
            Assert.Contains(LogonTests.TradingWindow, new Browser().LogOn("INACTIVE1", new Dictionary<string, string> { ["hidMACAdress"] = "undefined" }));
            Assert.Equal(inactive, MacRows("INACTIVE1"));
        }

        [Fact]
        public void PendingAddendumNoticeOpensTheNoticePage()
        {
            string html = new Browser().LogOn("NOTICE1");
            // A pending notice opens the notice page, and the trading window must not open in the
            // same response.
            Assert.Contains("OpenWindow('../Trading/AddendumNotice.aspx?Data=", html);
            Assert.DoesNotContain(LogonTests.TradingWindow, html);
        }
    }
}
