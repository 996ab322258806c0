/*
 * Supplies the default SDK settings: fixed host, prefix and directory name, plus the credential's
 * own redirect URI. When that URI equals the out-of-band code, manual login is flagged and the
 * code is returned; otherwise the credential's value passes through unchanged.
 */
using Caldatra.VroidSdk.Oauth.DataModel;
using System.IO;
using UnityEngine;

namespace Caldatra.VroidSdk.Unity.Environments
{
    public sealed class DefaultConfig : ISdkConfig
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
                return Credential.RedirectUri;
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

        public DefaultConfig(string json) : this(Credential.FromJson(json))
        {
        }

        public DefaultConfig(Credential credential)
        {
            Credential = credential;
            // Computed once at construction, so RedirectUri's choice stays fixed for the instance.
            IsManualLogin = credential.RedirectUri == _manualLoginCode;
        }
    }
}
