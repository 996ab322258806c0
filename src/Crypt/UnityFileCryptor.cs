/*
 * Builds the base file cryptor from a password generator seeded with the app password and this
 * device's Unity device unique identifier.
 */
using Caldatra.VroidSdk.Crypt;
using UnityEngine;

namespace Caldatra.VroidSdk.Unity.Crypt
{
    public sealed class UnityFileCryptor : FileCryptor
    {
        public UnityFileCryptor(string appPassword) : base(new PasswordGenerator(appPassword, s_deviceUniqueIdentifier))
        {
        }

        private static readonly string s_deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
    }
}
