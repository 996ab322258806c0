/*
 * The target SdkLogger writes to; its LogLevel is the lowest level SdkLogger forwards.
 */
using System;

namespace Caldatra.VroidSdk.Logger
{
    public interface ISdkLogWriter
    {
        LogLevel LogLevel { get; }
        void Log(object message);
        void LogWarning(object message);
        void LogError(object message);
        void LogException(Exception e);
    }
}
