/*
 * Supplies the iOS SDK settings: fixed host, prefix and directory name, plus a redirect URI taken
 * from the credential's iOS URL scheme. When that scheme equals the out-of-band code, manual login
 * is flagged and the code itself is returned as the redirect URI.
 */
using Caldatra.VroidSdk.Oauth.DataModel;
using System.IO;
using UnityEngine;

namespace Caldatra.VroidSdk.Unity.Environments
{
    public sealed class IosConfig : ISdkConfig
    {
        private const string _manualLoginCode = "urn:ietf:wg:oauth:2.0:oob";

        public string HttpHostUrl
        {
            get
            {
                return "https://hub.vroid.com";
            }
        }

        public string SymbolPrefix
        {
            get
            {
                return "production";
            }
        }

        public string BaseDirectoryName
        {
            get
            {
                return "vroid_sdk";
            }
        }

        public string RedirectUri
        {
            get
            {
                if (IsManualLogin)
                {
                    return _manualLoginCode;
                }
                return Credential.IosUrlScheme;
            }
        }

        public string AccountFilePath
        {
            get
            {
                // With the prefix "production", this yields "production_account" under Unity's
                // persistent data directory.
                return Path.Combine(Application.persistentDataPath, SymbolPrefix + "_account");
            }
        }

        public Credential Credential { get; }
        public bool IsManualLogin { get; }

        public IosConfig(string json) : this(Credential.FromJson(json))
        {
        }

        public IosConfig(Credential credential)
        {
            Credential = credential;
            // Computed once at construction, so RedirectUri's choice stays fixed for the instance.
            IsManualLogin = credential.IosUrlScheme == _manualLoginCode;
        }
    }
}
