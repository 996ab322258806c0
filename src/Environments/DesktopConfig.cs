/*
 * Supplies desktop SDK settings whose redirect URI appends a local port to the credential's
 * redirect URI. If the credential's URI is the out-of-band code, manual login is flagged and that
 * code is returned instead. The port is picked on the first non-manual RedirectUri read and
 * cached, so later reads return the same URI.
 */
using Caldatra.VroidSdk.Oauth.DataModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Caldatra.VroidSdk.Unity.Environments
{
    public sealed class DesktopConfig : ISdkConfig
    {
        /// <summary>
        /// Null until the first non-manual RedirectUri read; after that it holds the chosen port.
        /// </summary>
        private int? _port;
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

                if(_port == null)
                {
                    _port = GetRandomUnusedPort();
                }

                // For example, a credential URI X and port 54321 give "X:54321".
                return $"{Credential.RedirectUri}:{_port}";
            }
        }

        public string AccountFilePath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, SymbolPrefix + "_account");
            }
        }

        public Credential Credential { get; }
        public bool IsManualLogin { get; }

        public DesktopConfig(string json) : this(Credential.FromJson(json))
        {
        }

        public DesktopConfig(Credential credential)
        {
            Credential = credential;
            IsManualLogin = credential.RedirectUri == _manualLoginCode;
        }

        /// <summary>
        /// Binding port 0 on loopback makes the OS assign a free port, which is read back from the
        /// endpoint. The listener is stopped at once, so the port is free but not held when
        /// returned.
        /// </summary>
        private static int GetRandomUnusedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
