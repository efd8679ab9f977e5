/// <summary>
/// RoleData.IsFlashPlayer: 0 a role that has not played the opening show, 1 one that has.
/// </summary>
public enum FlashPlayer
{
    NoFlashPlayers = 0,
    FlashPlayers = 1,
}
