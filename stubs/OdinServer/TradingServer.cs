// Stand-in for the ODIN trading server (logon, logout, force logout): a plain in-process stand-in that answers
// from its input, the users in bin/StubUsers.txt (read once) and its own in-memory state: failed tries counted
// to a lock, open sessions kept until logout or force logout.
namespace OdinServer {
    /// <summary>The ODIN trading server's sign-in calls; answers are "code|message|...".</summary>
    public static class TradingServer {
        private const string LockedMsg = "10005|Your account is locked after 3 unsuccessful attempts";
        private static readonly object Sync = new object();
        /// <summary>The users of StubUsers.txt, one field array a line; SecondLevelAuth reads them too.</summary>
        internal static readonly string[][] Users = LoadUsers();
        private static readonly int[] FailedTries = new int[Users.Length];
        private static readonly string[] SessionIds = new string[Users.Length];
        private static readonly string[] OCTokens = new string[Users.Length];

        private static string[][] LoadUsers() {
            System.Collections.Generic.List<string[]> users = new System.Collections.Generic.List<string[]>();
            string file = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "bin", "StubUsers.txt");
            foreach (string line in System.IO.File.ReadAllLines(file)) {
                if (line.Trim() != "" && !line.StartsWith("#")) {
                    users.Add(line.Trim().Split('|'));
                }
            }
            return users.ToArray();
        }

        /// <summary>Index in Users of the user (user ID case-insensitive; any member ID when groupId is empty), else -1.</summary>
        internal static int FindUser(string userId, string groupId) {
            for (int i = 0; i < Users.Length; i++) {
                if (string.Equals(Users[i][1], userId, System.StringComparison.OrdinalIgnoreCase)
                        && (string.IsNullOrEmpty(groupId) || string.Equals(Users[i][0], groupId, System.StringComparison.OrdinalIgnoreCase))) {
                    return i;
                }
            }
            return -1;
        }

        private static System.DateTime ParseDate(string date) {
            return System.DateTime.ParseExact(date, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Success: "10000|Logon successful|groupId|userCode|ocToken|streaming(Y/N)|inactive(Y/N)".</summary>
        public static string Logon(string userId, string groupId, string password, string clientIP, int appMode, string sessionId, bool forceLogin, bool bySSOToken, string ssoToken) {
            lock (Sync) {
                int i = FindUser(userId, groupId);
                if (i < 0) {
                    return "10002|Invalid User Id or Password";
                }
                string[] user = Users[i];
                if (FailedTries[i] >= 3) {
                    return LockedMsg;
                }
                if (bySSOToken) {
                    if (user[6] == "" || ssoToken != user[6]) {
                        return "10006|Invalid SSO token";
                    }
                }
                else if (password != user[2]) {
                    FailedTries[i]++;
                    return FailedTries[i] >= 3 ? LockedMsg : "10003|Invalid User Id or Password";
                }
                else {
                    FailedTries[i] = 0;
                }
                if (ParseDate(user[3]) < System.DateTime.Today) {
                    return "10007|Your password has expired. Please change your password|" + user[0];
                }
                if (SessionIds[i] != null && SessionIds[i] != sessionId && !forceLogin) {
                    return "10008|User " + user[1] + " is already logged in from another session|" + user[0];
                }
                SessionIds[i] = sessionId;
                OCTokens[i] = System.Guid.NewGuid().ToString("N");
                string inactive = ParseDate(user[5]) < System.DateTime.Today.AddDays(-90) ? "Y" : "N";
                return "10000|Logon successful|" + user[0] + "|" + (i + 1) + "|" + OCTokens[i] + "|" + user[4] + "|" + inactive;
            }
        }

        /// <summary>Closes the session the token opened: "0|Logged out", else "1|...".</summary>
        public static string Logout(string userId, string groupId, string ocToken) {
            lock (Sync) {
                int i = FindUser(userId, groupId);
                if (i < 0 || OCTokens[i] == null || OCTokens[i] != ocToken) {
                    return "1|No open session for this token";
                }
                SessionIds[i] = null;
                OCTokens[i] = null;
                return "0|Logged out";
            }
        }

        /// <summary>Closes the user's open session, whichever it is: "0|Logged out", else "1|...".</summary>
        public static string ForceLogout(string userId, string groupId) {
            lock (Sync) {
                int i = FindUser(userId, groupId);
                if (i < 0 || SessionIds[i] == null) {
                    return "1|User " + userId + " is not logged in";
                }
                SessionIds[i] = null;
                OCTokens[i] = null;
                return "0|Logged out";
            }
        }
    }
}
