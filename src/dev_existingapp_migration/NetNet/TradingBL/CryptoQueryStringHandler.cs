namespace FT.TradingBL {
    /// <summary>
    /// Query strings that the site hands from page to page encrypted.
    /// </summary>
    public static class CryptoQueryStringHandler {
        /// <summary>
        /// The pairs as "name=value&amp;...", encrypted with AES and then signed with HMAC-SHA256, both keys derived from the
        /// key by PBKDF2 (SHA-256, random salt); salt, IV, cipher text and tag in URL-safe Base64.
        /// </summary>
        public static string EncryptQueryStrings(System.Collections.Specialized.NameValueCollection objNameValue, string strKey) {
            // A name with several values gives them comma-joined, as the NameValueCollection
            // indexer does. Names and values go in unescaped.
            System.Collections.Generic.List<string> lstPairs = new System.Collections.Generic.List<string>();
            foreach (string strName in objNameValue.AllKeys) {
                lstPairs.Add(strName + "=" + objNameValue[strName]);
            }
            byte[] bytePlain = System.Text.Encoding.UTF8.GetBytes(string.Join("&", lstPairs.ToArray()));
            // A fresh random salt on every call, so the same pairs never encrypt to the same
            // string. It also makes both derived keys differ per call.
            byte[] byteSalt = new byte[16];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create()) {
                rng.GetBytes(byteSalt);
            }
            using (System.Security.Cryptography.Rfc2898DeriveBytes kdf = new System.Security.Cryptography.Rfc2898DeriveBytes(strKey, byteSalt, 10000, System.Security.Cryptography.HashAlgorithmName.SHA256))
            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create()) {
                // Successive GetBytes calls continue one PBKDF2 stream. The first 32 bytes are the
                // AES key and the next 32 the HMAC key, so a reader deriving 64 bytes must split
                // them in that order.
                aes.Key = kdf.GetBytes(32);
                aes.GenerateIV();
                using (System.Security.Cryptography.ICryptoTransform encryptor = aes.CreateEncryptor())
                using (System.Security.Cryptography.HMACSHA256 hmac = new System.Security.Cryptography.HMACSHA256(kdf.GetBytes(32))) {
                    byte[] byteCipher = encryptor.TransformFinalBlock(bytePlain, 0, bytePlain.Length);
                    // Layout: salt 16 | IV 16 | cipher text | tag 32. For example, 20 plain bytes
                    // pad to 32 cipher bytes under the default CBC/PKCS7, making 96 bytes and 128
                    // Base64 characters.
                    byte[] byteAll = new byte[byteSalt.Length + aes.IV.Length + byteCipher.Length + 32];
                    byteSalt.CopyTo(byteAll, 0);
                    aes.IV.CopyTo(byteAll, byteSalt.Length);
                    byteCipher.CopyTo(byteAll, byteSalt.Length + aes.IV.Length);
                    // The tag covers salt, IV and cipher text, so a change to any of them fails
                    // the check before decryption.
                    hmac.ComputeHash(byteAll, 0, byteAll.Length - 32).CopyTo(byteAll, byteAll.Length - 32);
                    // With '=' padding dropped, a reader must pad back to a multiple of 4 before
                    // decoding Base64.
                    return System.Convert.ToBase64String(byteAll).TrimEnd('=').Replace('+', '-').Replace('/', '_');
                }
            }
        }
    }
}
