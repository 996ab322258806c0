using System.Text.Json;
using System.Text.Json.Serialization;

namespace Caldatra.VroidSdk.Oauth.DataModel
{
    /// <summary>
    /// The application's credential, read from its JSON file.
    /// </summary>
    public sealed class Credential
    {
        [JsonPropertyName("redirect_uri")]
        public string RedirectUri { get; init; }

        [JsonPropertyName("android_url_scheme")]
        public string AndroidUrlScheme { get; init; }

        [JsonPropertyName("ios_url_scheme")]
        public string IosUrlScheme { get; init; }

        /// <summary>
        /// Throws a JsonException when the text is not JSON.
        /// </summary>
        public static Credential FromJson(string json)
        {
            return JsonSerializer.Deserialize<Credential>(json);
        }
    }
}
