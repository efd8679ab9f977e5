/// <summary>
/// The stored show state of the angel wing: 0 hidden.
/// </summary>
public enum DaTianShiWingState
{
    Hide = 0,
    Show = 1,
}
