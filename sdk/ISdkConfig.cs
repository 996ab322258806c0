/*
 * The settings are read-only. Credential carries the redirect URI and the Android and iOS URL
 * schemes from the credential JSON.
 */
using Caldatra.VroidSdk.Oauth.DataModel;

namespace Caldatra.VroidSdk
{
    /// <summary>
    /// The SDK's settings for one platform.
    /// </summary>
    public interface ISdkConfig
    {
        string HttpHostUrl { get; }
        string SymbolPrefix { get; }
        string BaseDirectoryName { get; }
        string RedirectUri { get; }
        string AccountFilePath { get; }
        Credential Credential { get; }
        bool IsManualLogin { get; }
    }
}
