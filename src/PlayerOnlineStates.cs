/// <summary>
/// Enumerates player online states; ONLINE_STATE_ONLINE, equal to 1, is the only value.
/// </summary>
public enum PlayerOnlineStates
{
    ONLINE_STATE_ONLINE = 1,
}
