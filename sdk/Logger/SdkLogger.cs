using System;

namespace Caldatra.VroidSdk.Logger
{
    /// <summary>
    /// The SDK's log. Each call goes to SdkLogWriter when the writer's level lets it through;
    /// with no writer set nothing is written.
    /// </summary>
    public static class SdkLogger
    {
        public static ISdkLogWriter SdkLogWriter { get; set; }

        public static void Log(object message)
        {
            WriterFor(LogLevel.Info)?.Log(message);
        }

        public static void LogWarning(object message)
        {
            WriterFor(LogLevel.Warning)?.LogWarning(message);
        }

        public static void LogError(object message)
        {
            WriterFor(LogLevel.Error)?.LogError(message);
        }

        public static void LogException(Exception e)
        {
            WriterFor(LogLevel.Error)?.LogException(e);
        }

        private static ISdkLogWriter WriterFor(LogLevel level)
        {
            var writer = SdkLogWriter;
            return writer != null && writer.LogLevel <= level ? writer : null;
        }
    }
}
