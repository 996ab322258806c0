/*
 * xUnit tests of the Unity cryptors: a file cipher keyed by a password, and a local-storage cipher
 * bound to a device identifier. Decrypting with the wrong password or device can throw
 * CryptographicException, or it can yield other bytes when the CBC padding happens to check out.
 * DecryptOrNull turns the throw into null, so each NotEqual assertion holds in both cases.
 */
using Caldatra.VroidSdk.Crypt;
using Caldatra.VroidSdk.Unity.Crypt;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

namespace Caldatra.VroidSdk.Unity.Tests
{
    public class CryptTests
    {
        [Fact]
        public void FileCryptorDecryptsOnlyWithTheSamePassword()
        {
            var plain = Encoding.UTF8.GetBytes("avatar file 0123456789");
            var cipher = new UnityFileCryptor("pw").Encrypt(plain);

            Assert.NotEqual(plain, cipher);
            // The same text encrypted twice gives different bytes, because each cipher text starts
            // with its own fresh IV.
            Assert.NotEqual(cipher, new UnityFileCryptor("pw").Encrypt(plain));
            Assert.Equal(plain, new UnityFileCryptor("pw").Decrypt(cipher));
            Assert.NotEqual(plain, DecryptOrNull(() => new UnityFileCryptor("other").Decrypt(cipher)));
        }

        [Fact]
        public void LocalStorageCryptorIsBoundToTheDeviceIdentifier()
        {
            try
            {
                // The static override sets the device identifier used to derive the key. The
                // finally block resets it to null so it does not carry over to other tests.
                UnityLegacyMultiplayLocalStorageCryptor.DeviceUniqueIdentifier = "A";
                var encrypted = new UnityLegacyMultiplayLocalStorageCryptor("pw").Encrypt("room 42");
                Assert.Equal("room 42", new UnityLegacyMultiplayLocalStorageCryptor("pw").Decrypt(encrypted));

                UnityLegacyMultiplayLocalStorageCryptor.DeviceUniqueIdentifier = "B";
                var otherDevice = new UnityLegacyMultiplayLocalStorageCryptor("pw");
                Assert.NotEqual("room 42", DecryptOrNull(() => otherDevice.Decrypt(encrypted)));

                // With the override null, the Unity cryptor has to match one keyed by
                // SystemInfo.deviceUniqueIdentifier, so null falls back to that identifier.
                UnityLegacyMultiplayLocalStorageCryptor.DeviceUniqueIdentifier = null;
                var thisDevice = new LegacyMultiplayLocalStorageCryptor(new PasswordGenerator("pw", SystemInfo.deviceUniqueIdentifier));
                Assert.Equal("room 42", thisDevice.Decrypt(new UnityLegacyMultiplayLocalStorageCryptor("pw").Encrypt("room 42")));
            }
            finally
            {
                UnityLegacyMultiplayLocalStorageCryptor.DeviceUniqueIdentifier = null;
            }
        }

        /// <summary>
        /// Only CryptographicException is caught, so any other exception still fails the test.
        /// </summary>
        private static T DecryptOrNull<T>(System.Func<T> decrypt) where T : class
        {
            try
            {
                return decrypt();
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
