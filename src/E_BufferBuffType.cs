/// <summary>
/// BufferData.BufferType: a buff for good, or one that runs out.
/// </summary>
public enum E_BufferBuffType
{
    E_BufferBuffType_DIRECT = 0,
    E_BufferBuffType_TIMELIMIT = 1,
}
