using System;
using System.Security.Cryptography;
using System.Text;

namespace RalriBex.UtilityClasses
{
    /// <summary>Encrypts text for a URL query with the app's AES key.</summary>
    public class Encryption
    {
        // The app's key and IV, derived from its pass phrase.
        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("RalriBex.App.Key"));
        private static readonly byte[] IV = MD5.HashData(Encoding.UTF8.GetBytes("RalriBex.App.IV"));

        /// <summary>AES-CBC of the UTF-8 text, as URL-escaped Base64.</summary>
        public string Encrypt(string clearText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(clearText), IV);
                return Uri.EscapeDataString(Convert.ToBase64String(cipher));
            }
        }
    }
}
