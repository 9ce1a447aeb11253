namespace FT.TradingBL {
    /// <summary>
    /// Query strings that the site hands from page to page encrypted.
    /// </summary>
    public static class CryptoQueryStringHandler {
        /// <summary>
        /// The pairs as "name=value&amp;...", encrypted with AES under the SHA-256 of the key (random IV in front), in URL-safe Base64.
        /// </summary>
        public static string EncryptQueryStrings(System.Collections.Specialized.NameValueCollection objNameValue, string strKey) {
            System.Collections.Generic.List<string> lstPairs = new System.Collections.Generic.List<string>();
            foreach (string strName in objNameValue.AllKeys) {
                lstPairs.Add(strName + "=" + objNameValue[strName]);
            }
            byte[] bytePlain = System.Text.Encoding.UTF8.GetBytes(string.Join("&", lstPairs.ToArray()));
            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
            using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create()) {
                aes.Key = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(strKey));
                aes.GenerateIV();
                using (System.Security.Cryptography.ICryptoTransform encryptor = aes.CreateEncryptor()) {
                    byte[] byteCipher = encryptor.TransformFinalBlock(bytePlain, 0, bytePlain.Length);
                    byte[] byteAll = new byte[aes.IV.Length + byteCipher.Length];
                    aes.IV.CopyTo(byteAll, 0);
                    byteCipher.CopyTo(byteAll, aes.IV.Length);
                    return System.Convert.ToBase64String(byteAll).TrimEnd('=').Replace('+', '-').Replace('/', '_');
                }
            }
        }
    }
}
