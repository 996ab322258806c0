/*
 * Builds the base legacy local-storage cryptor from the app password and a device identifier,
 * which callers may set before construction to override Unity's device unique identifier.
 */
using Caldatra.VroidSdk.Crypt;
using UnityEngine;

namespace Caldatra.VroidSdk.Unity.Crypt
{
    public class UnityLegacyMultiplayLocalStorageCryptor : LegacyMultiplayLocalStorageCryptor
    {
        private static string s_deviceUniqueIdentifier;

        public static string DeviceUniqueIdentifier
        {
            // Setting null restores the fallback to Unity's device identifier.
            private get
            {
                return s_deviceUniqueIdentifier ?? SystemInfo.deviceUniqueIdentifier;
            }
            set
            {
                s_deviceUniqueIdentifier = value;
            }
        }

        public UnityLegacyMultiplayLocalStorageCryptor(string appPassword) : base(
            new PasswordGenerator(appPassword, DeviceUniqueIdentifier))
        {
        }
    }
}
