// Stand-in for the second-level authentication server (token and PTN one-time passwords, eCipher codes): a plain
// in-process stand-in answering from its input, bin/StubUsers.txt (VENDOR, SECRET; read by OdinServer.TradingServer)
// and its own in-memory state: HOTP counters, wrong codes counted to a lock, issued eCipher codes (also written to
// App_Data/CipherOutbox.txt), the regeneration cooling period.
namespace SecondLevelAuth {
    /// <summary>The second-level authentication server's calls; answers are "code|...".</summary>
    public static class AuthServer {
        private const string NoCipher = "1|eCipher is not enabled for this user";
        private static readonly object Sync = new object();
        private static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;
        private static readonly string[][] Users = OdinServer.TradingServer.Users;
        private static readonly long[] Counters = new long[Users.Length];
        private static readonly int[] WrongCodes = new int[Users.Length];
        /// <summary>Time of the last wrong code: the lock time once 3 were wrong in a row.</summary>
        private static readonly System.DateTime[] WrongAt = new System.DateTime[Users.Length];
        /// <summary>The last issued eCipher code, null once used.</summary>
        private static readonly string[] Codes = new string[Users.Length];
        private static readonly System.DateTime[] SentAt = new System.DateTime[Users.Length];
        private static readonly System.DateTime[] RegeneratedAt = new System.DateTime[Users.Length];
        private static readonly System.Random Random = new System.Random();

        private static string Vendor(int i) {
            return i < 0 ? "" : Users[i][7];
        }

        /// <summary>"" without second-level authentication, else "vendor|cipherLinkEnabled|cipherValidity".</summary>
        public static string GetUserStatus(string userId, string groupId) {
            string vendor = Vendor(OdinServer.TradingServer.FindUser(userId, groupId));
            return vendor == "" ? "" : vendor + "|" + (vendor == "4" ? "1" : "0") + "|0";
        }

        /// <summary>At logon: a new code ("0|msg|date|time|1|3"), or "3|date|time|msg|3" while the last one is still valid.</summary>
        public static string SendCipherCode(string userId, string groupId) {
            lock (Sync) {
                int i = OdinServer.TradingServer.FindUser(userId, groupId);
                if (Vendor(i) != "4") {
                    return NoCipher;
                }
                bool resend = !IsCodeValid(i);
                if (resend) {
                    Issue(i);
                }
                string msg = "Enter 2FA Password sent on " + SentAt[i].ToString("dd-MMM-yyyy", Inv) + " at " + SentAt[i].ToString("HH:mm:ss", Inv);
                string when = SentAt[i].ToString("yyyy-MM-dd|HH:mm:ss", Inv);
                return resend ? "0|" + msg + "|" + when + "|1|3" : "3|" + when + "|" + msg + "|3";
            }
        }

        /// <summary>Checks a one-time password: "0|Authenticated...", "1|..." wrong, "4|..." locked.</summary>
        public static string Authenticate(string userId, string groupId, string code, bool ssoEnabled, string ssoAppId, string ssoInstanceId) {
            lock (Sync) {
                int i = OdinServer.TradingServer.FindUser(userId, groupId);
                string vendor = Vendor(i);
                if (vendor == "") {
                    return "1|Second level authentication is not enabled for this user";
                }
                if (WrongCodes[i] < 3) {
                    if (vendor == "4") {
                        if (IsCodeValid(i) && code == Codes[i]) {
                            Codes[i] = null;
                            WrongCodes[i] = 0;
                            return "0|Authenticated|0";
                        }
                    }
                    else {
                        for (long c = Counters[i]; c < Counters[i] + 10; c++) {
                            if (Hotp(Users[i][8], c) == code) {
                                Counters[i] = c + 1;
                                WrongCodes[i] = 0;
                                return "0|Authenticated";
                            }
                        }
                    }
                    WrongCodes[i]++;
                    WrongAt[i] = System.DateTime.Now;
                    if (WrongCodes[i] < 3) {
                        return vendor == "4" ? "1|Invalid 2FA password. |" + (3 - WrongCodes[i]) + " attempt(s) left|3" : "1|Invalid token password";
                    }
                }
                return vendor == "4" ? "4|" + WrongAt[i].ToString("yyyy-MM-dd|HH:mm:ss", Inv) : "4|Your token is locked since " + WrongAt[i].ToString("dd-MMM-yyyy HH:mm:ss", Inv);
            }
        }

        /// <summary>Token (vendor 1) resynchronisation from two consecutive codes.</summary>
        public static string Synchronize(string userId, string groupId, string code1, string code2) {
            lock (Sync) {
                int i = OdinServer.TradingServer.FindUser(userId, groupId);
                if (Vendor(i) != "1") {
                    return "1|Token synchronisation is not applicable";
                }
                for (long c = Counters[i]; c < Counters[i] + 100; c++) {
                    if (Hotp(Users[i][8], c) == code1 && Hotp(Users[i][8], c + 1) == code2) {
                        Counters[i] = c + 2;
                        return "0|Token synchronised successfully";
                    }
                }
                return "1|Token synchronisation failed";
            }
        }

        /// <summary>A new eCipher code ("0|date|time") unless inside the cooling period ("2|msg").</summary>
        public static string ReGenerateCipherCode(string userId, string groupId, string channel) {
            lock (Sync) {
                int i = OdinServer.TradingServer.FindUser(userId, groupId);
                if (Vendor(i) != "4") {
                    return NoCipher;
                }
                int left = CoolingSecondsLeft(i);
                if (left > 0) {
                    return "2|You can regenerate the 2FA password after " + left + " seconds";
                }
                Issue(i);
                RegeneratedAt[i] = SentAt[i];
                return "0|" + SentAt[i].ToString("yyyy-MM-dd|HH:mm:ss", Inv);
            }
        }

        /// <summary>"1|secondsLeft|1" inside the cooling period, else "0|0|0".</summary>
        public static string GetCipherCoolingPeriod(string userId, string groupId) {
            lock (Sync) {
                int i = OdinServer.TradingServer.FindUser(userId, groupId);
                int left = i < 0 ? 0 : CoolingSecondsLeft(i);
                return left > 0 ? "1|" + left + "|1" : "0|0|0";
            }
        }

        private static int CoolingSecondsLeft(int i) {
            return (int)System.Math.Max(0, System.Math.Ceiling((RegeneratedAt[i].AddSeconds(120) - System.DateTime.Now).TotalSeconds));
        }

        private static bool IsCodeValid(int i) {
            return Codes[i] != null && System.DateTime.Now < SentAt[i].AddMinutes(10);
        }

        /// <summary>Issues a random 6-digit code and writes it to the outbox file.</summary>
        private static void Issue(int i) {
            SentAt[i] = System.DateTime.Now;
            Codes[i] = Random.Next(1000000).ToString("D6");
            string folder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.AppendAllText(System.IO.Path.Combine(folder, "CipherOutbox.txt"),
                SentAt[i].ToString("yyyy-MM-dd HH:mm:ss", Inv) + "|" + Users[i][0] + "|" + Users[i][1] + "|" + Codes[i] + System.Environment.NewLine);
        }

        /// <summary>RFC 4226 HOTP: HMAC-SHA1 of the 8-byte counter, dynamic truncation, 6 digits.</summary>
        private static string Hotp(string hexSecret, long counter) {
            byte[] key = new byte[hexSecret.Length / 2];
            for (int k = 0; k < key.Length; k++) {
                key[k] = System.Convert.ToByte(hexSecret.Substring(2 * k, 2), 16);
            }
            byte[] message = System.BitConverter.GetBytes(counter);
            System.Array.Reverse(message);
            byte[] hash;
            using (System.Security.Cryptography.HMACSHA1 hmac = new System.Security.Cryptography.HMACSHA1(key)) {
                hash = hmac.ComputeHash(message);
            }
            int o = hash[19] & 0xf;
            int binary = ((hash[o] & 0x7f) << 24) | (hash[o + 1] << 16) | (hash[o + 2] << 8) | hash[o + 3];
            return (binary % 1000000).ToString("D6");
        }
    }
}
