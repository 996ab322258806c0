using System;
using System.Text;

namespace Caldatra.VroidSdk.Crypt
{
    /// <summary>
    /// Encrypts text kept in local storage with the FileCryptor cipher, as Base64 text.
    /// </summary>
    public class LegacyMultiplayLocalStorageCryptor
    {
        private readonly FileCryptor _cryptor;

        public LegacyMultiplayLocalStorageCryptor(PasswordGenerator passwordGenerator)
        {
            _cryptor = new FileCryptor(passwordGenerator);
        }

        public string Encrypt(string text)
        {
            return Convert.ToBase64String(_cryptor.Encrypt(Encoding.UTF8.GetBytes(text)));
        }

        public string Decrypt(string text)
        {
            return Encoding.UTF8.GetString(_cryptor.Decrypt(Convert.FromBase64String(text)));
        }
    }
}
