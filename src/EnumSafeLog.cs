/// <summary>
/// Record types of the safety log (SafeLogBase.LogType); the other records give theirs as numbers.
/// </summary>
public enum EnumSafeLog : byte
{
    Flow = 1,
    SecTalkFlow = 4,
}
