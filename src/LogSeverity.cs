/// <summary>
/// Log levels in ascending order, from Log (0) to LogException (6).
/// </summary>
public enum LogSeverity
{
    Log = 0,
    LogDebug,
    LogInfo,
    LogWarning,
    LogAssert,
    LogError,
    LogException,
}
