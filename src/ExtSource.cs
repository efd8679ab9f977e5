/// <summary>
/// Extension source values; ForceRole, equal to 2, is the only member.
/// </summary>
public enum ExtSource
{
    ForceRole = 2,
}
