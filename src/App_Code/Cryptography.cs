using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace NORROZA
{
    public class Cryptography
    {
        // AES-256-CBC with the key of web.config; the random IV goes before the cipher text, all as hex for a query string.
        public string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Convert.FromBase64String(ConfigurationManager.AppSettings["EncryptionKey"]);
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                StringBuilder hex = new StringBuilder();
                foreach (byte b in aes.IV) hex.Append(b.ToString("x2"));
                foreach (byte b in cipher) hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }
}
