/*
 * A command-line example that checks for exactly two arguments, then installs the log writer, then
 * loads the desktop settings from the credential file and logs three of them. It then sends one
 * GET to the URL it was given and prints the status code and the body. The exit code is 0 on
 * success, 1 when the request fails with HttpRequestFailedException and 2 on a wrong argument
 * count.
 */
using Caldatra.VroidSdk.Logger;
using Caldatra.VroidSdk.Networking;
using Caldatra.VroidSdk.Unity.Environments;
using Caldatra.VroidSdk.Unity.Logger;
using Caldatra.VroidSdk.Unity.Networking.Drivers;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays the engine's part: sets up the SDK's log writer, reads the desktop settings from a
    /// credential file and sends one GET.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: example <credential.json> <url>");
                return 2;
            }

            // This has to run before the logging below, because SdkLogger drops every message
            // while it has no writer.
            new GameObject("SdkLog").AddComponent<UnityLogWriter>();

            var config = new DesktopConfig(File.ReadAllText(args[0]));
            SdkLogger.Log($"HttpHostUrl: {config.HttpHostUrl}");
            SdkLogger.Log($"RedirectUri: {config.RedirectUri}");
            SdkLogger.Log($"AccountFilePath: {config.AccountFilePath}");

            var driver = new UnityWebRequestDriver(new SynchronizationContext());
            // The path is empty, so FullPathUrl is exactly the URL given on the command line.
            var connection = driver.Create(new HttpUrl(args[1], ""));
            try
            {
                var response = await connection.GetAsync();
                Console.WriteLine(response.StatusCode);
                Console.WriteLine(response.Text);
                return 0;
            }
            catch (HttpRequestFailedException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
