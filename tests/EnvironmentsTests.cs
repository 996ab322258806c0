/*
 * Checks that each platform config takes its redirect target from one JSON document. The default,
 * Android and iOS configs each return their own key's value. The desktop config builds a loopback
 * address with a numeric port, plus an account file path under the persistent data path. When
 * every key holds the out-of-band code, every config reports manual login, and truncated JSON
 * makes construction throw.
 */
using Caldatra.VroidSdk;
using Caldatra.VroidSdk.Unity.Environments;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Caldatra.VroidSdk.Unity.Tests
{
    public class EnvironmentsTests
    {
        /// <summary>
        /// Each key has a distinct value, so a config that read the wrong key would fail its
        /// assertion.
        /// </summary>
        private const string _json = "{\"redirect_uri\":\"http://127.0.0.1\",\"android_url_scheme\":\"app://callback\",\"ios_url_scheme\":\"ios://callback\"}";
        private const string _manualLoginCode = "urn:ietf:wg:oauth:2.0:oob";

        [Fact]
        public void EachConfigRedirectsToItsPlatformsTarget()
        {
            Assert.Equal("http://127.0.0.1", new DefaultConfig(_json).RedirectUri);
            Assert.Equal("app://callback", new AndroidConfig(_json).RedirectUri);
            Assert.Equal("ios://callback", new IosConfig(_json).RedirectUri);

            var desktop = new DesktopConfig(_json);
            Assert.False(desktop.IsManualLogin);
            Assert.Matches(@"^http://127\.0\.0\.1:\d+$", desktop.RedirectUri);
            // Comparing the property with itself checks that two reads agree, so the port is not
            // picked anew on each read.
            Assert.Equal(desktop.RedirectUri, desktop.RedirectUri);
            Assert.Equal(Path.Combine(Application.persistentDataPath, "production_account"), desktop.AccountFilePath);
        }

        [Fact]
        public void OutOfBandCodeMeansManualLogin()
        {
            // The same code goes in all three keys, so each config sees it whichever key it reads;
            // doubled braces are literal braces in the interpolated string.
            var json = $"{{\"redirect_uri\":\"{_manualLoginCode}\",\"android_url_scheme\":\"{_manualLoginCode}\",\"ios_url_scheme\":\"{_manualLoginCode}\"}}";
            ISdkConfig[] configs = { new DefaultConfig(json), new AndroidConfig(json), new IosConfig(json), new DesktopConfig(json) };
            foreach (var config in configs)
            {
                Assert.True(config.IsManualLogin);
                Assert.Equal(_manualLoginCode, config.RedirectUri);
            }
        }

        [Fact]
        public void JsonThatDoesNotParseThrows()
        {
            // ThrowsAny also accepts subclasses of JsonException, so the exact parser exception
            // type does not matter.
            Assert.ThrowsAny<JsonException>(() => new DesktopConfig("{\"redirect_uri\":"));
        }
    }
}
