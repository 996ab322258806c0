using System.Security.Cryptography;
using System.Text;

namespace Caldatra.VroidSdk.Crypt
{
    /// <summary>
    /// Derives the cipher key from the app password and the device identifier, so that data
    /// encrypted on one device can't be read with the key of another.
    /// </summary>
    public class PasswordGenerator
    {
        public const int KeyLength = 32;
        private const int _iterations = 10000;

        private readonly string _appPassword;
        private readonly string _deviceUniqueIdentifier;

        public PasswordGenerator(string appPassword, string deviceUniqueIdentifier)
        {
            _appPassword = appPassword;
            _deviceUniqueIdentifier = deviceUniqueIdentifier;
        }

        public byte[] Generate()
        {
            return Rfc2898DeriveBytes.Pbkdf2(
                _appPassword, Encoding.UTF8.GetBytes(_deviceUniqueIdentifier), _iterations, HashAlgorithmName.SHA256, KeyLength);
        }
    }
}
