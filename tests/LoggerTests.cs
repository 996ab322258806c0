/*
 * Tests UnityLogWriter as the sink that SdkLogger writes through, by capturing Console output. The
 * constructor swaps Console.Out for a StringWriter, and Dispose restores it and clears the static
 * SdkLogWriter so one test's writer cannot leak into the next. The assertions look for the "</b> "
 * marker that precedes each message. At the default level a "LogLevel is Info" line appears first,
 * and a raised level filters both that line and lower messages.
 */
using Caldatra.VroidSdk.Logger;
using Caldatra.VroidSdk.Unity.Logger;
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Caldatra.VroidSdk.Unity.Tests
{
    public class LoggerTests : IDisposable
    {
        private readonly TextWriter _original = Console.Out;
        private readonly StringWriter _console = new StringWriter();

        public LoggerTests()
        {
            Console.SetOut(_console);
        }

        public void Dispose()
        {
            Console.SetOut(_original);
            SdkLogger.SdkLogWriter = null;
        }

        [Fact]
        public void AwakeRoutesTheSdkLogToTheConsole()
        {
            // Adding the component runs its Awake, which installs it as the SDK's writer; the
            // logging calls below depend on that.
            new GameObject("log").AddComponent<UnityLogWriter>();
            SdkLogger.Log("x");
            SdkLogger.LogWarning("w");
            SdkLogger.LogError("e");
            SdkLogger.LogException(new InvalidOperationException("boom"));

            var console = _console.ToString();
            Assert.Contains("</b> LogLevel is Info", console);
            Assert.Contains("</b> x", console);
            Assert.Contains("</b> w", console);
            Assert.Contains("</b> e", console);
            Assert.Contains("boom", console);
        }

        [Fact]
        public void LevelFilterDropsWhatIsBelowTheWritersLevel()
        {
            // As the engine does: the serialized field is set before Awake runs.
            var writer = new UnityLogWriter();
            // The field is non-public, so reflection sets it, and it must be set before Awake so
            // that Awake sees Warning instead of the default.
            typeof(UnityLogWriter).GetField("logLevel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(writer, LogLevel.Warning);
            typeof(UnityLogWriter).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(writer, null);
            SdkLogger.Log("dropped");
            SdkLogger.LogWarning("shown");

            var console = _console.ToString();
            // At Warning even the Info-level startup line is filtered out.
            Assert.DoesNotContain("LogLevel is", console);
            Assert.DoesNotContain("dropped", console);
            Assert.Contains("</b> shown", console);

            // With no writer installed, logging must neither throw nor print anything.
            SdkLogger.SdkLogWriter = null;
            SdkLogger.LogError("no writer");
            Assert.DoesNotContain("no writer", _console.ToString());
        }
    }
}
