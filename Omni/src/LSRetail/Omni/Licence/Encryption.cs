using System.Security.Cryptography;
using System.Text;

namespace LSRetail.Omni.Licence
{
    public static class Encryption
    {
        /// <summary>A one-way digest of the text (SHA-256, hex): the same text always gives the same id.</summary>
        public static string Encrypt(string text)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
            return System.Convert.ToHexString(hash);
        }
    }
}
