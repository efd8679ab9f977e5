/// <summary>
/// Activity tip ids; Active_GodHead is the only one.
/// </summary>
public enum ActivityTipEnum
{
    Active_GodHead = 200401,
}
