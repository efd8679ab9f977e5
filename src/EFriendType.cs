/// <summary>
/// FriendData.FriendType.
/// </summary>
public enum EFriendType
{
    FRIEND_CHOUREN = 2,
}
