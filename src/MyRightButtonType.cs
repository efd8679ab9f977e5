/// <summary>
/// The role menu buttons of the fight-team house.
/// </summary>
public enum MyRightButtonType
{
    LookAttributs = 0,
    PrivateChat = 1,
    InviteTeam = 2,
    AddFriend = 3,
}
