/// <summary>
/// Update operations Add, Set, SetMax and SetMin, implicitly numbered 0 to 3.
/// </summary>
public enum SafeLogEvent
{
    Add,
    Set,
    SetMax,
    SetMin
}
