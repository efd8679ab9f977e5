using AldaRix.GameFramework.Logic;

/// <summary>
/// Red points the server lights; ServerActive_MFriend is the one of a friend request waiting.
/// </summary>
public enum E_ServerActive
{
    ServerActive_MFriend = ActivityTipTypes.FriendSomeOneApplyToMe,
}
