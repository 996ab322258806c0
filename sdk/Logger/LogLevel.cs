namespace Caldatra.VroidSdk.Logger
{
    /// <summary>
    /// The lowest level a log writer lets through, from the most to the least verbose.
    /// </summary>
    public enum LogLevel
    {
        Info,
        Warning,
        Error
    }
}
