using System;
using System.Security.Cryptography;

namespace Caldatra.VroidSdk.Crypt
{
    /// <summary>
    /// AES-CBC with the generated key. A fresh IV is stored in front of each cipher text.
    /// </summary>
    public class FileCryptor
    {
        private readonly byte[] _key;

        public FileCryptor(PasswordGenerator passwordGenerator)
        {
            _key = passwordGenerator.Generate();
        }

        public byte[] Encrypt(byte[] data)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                var iv = aes.IV;
                var cipher = aes.EncryptCbc(data, iv);
                var result = new byte[iv.Length + cipher.Length];
                iv.CopyTo(result, 0);
                cipher.CopyTo(result, iv.Length);
                return result;
            }
        }

        /// <summary>
        /// Throws a CryptographicException when the data was not encrypted with this key.
        /// </summary>
        public byte[] Decrypt(byte[] data)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                var ivLength = aes.BlockSize / 8;
                return aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength));
            }
        }
    }
}
