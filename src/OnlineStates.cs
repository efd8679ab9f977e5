/// <summary>
/// A friend's or team member's online state as the server sends it.
/// </summary>
public enum OnlineStates
{
    ONLINE = 1,
}
