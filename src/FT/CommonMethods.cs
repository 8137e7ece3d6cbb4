using System;
using System.Security.Cryptography;
using System.Text;

namespace FT
{
    public static class CommonMethods
    {
        /// <summary>
        /// Plain text of Base64 cipher text: TripleDES, ECB, PKCS7, keyed with the MD5 hash of the
        /// UTF-8 key; the plain text is UTF-8.
        /// </summary>
        public static string DecryptTDES(string cipherText, string key)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (MD5 md5 = MD5.Create())
            using (TripleDES tdes = TripleDES.Create())
            {
                tdes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform decryptor = tdes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }
}
