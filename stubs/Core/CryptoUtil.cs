// Stand-in for the maker's GalraNo.Core.CryptoUtil: AES with this stand-in's own key, as base64 text.
namespace GalraNo.Core
{
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Reversible encryption of the credentials kept in the settings file.
    /// </summary>
    public static class CryptoUtil
    {
        private static readonly byte[] m_key = SHA256.HashData(Encoding.UTF8.GetBytes("GalraNo.Core stand-in account key"));

        /// <summary>
        /// The account encrypted under a new IV, the IV first, as base64.
        /// </summary>
        public static string EncryptAccount(string account)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_key;
                byte[] iv = aes.IV;
                return Convert.ToBase64String(iv.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(account), iv)).ToArray());
            }
        }

        public static string DecryptAccount(string encrypted)
        {
            byte[] data = Convert.FromBase64String(encrypted);
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
            }
        }
    }
}
