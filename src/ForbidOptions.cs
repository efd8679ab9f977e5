/// <summary>
/// Forbidden option IDs: two team values at 2900 and 2901, and seven from 50001 to 50007.
/// </summary>
public enum ForbidOptions
{
    TeamBloodCastle = 2900,
    TeamDevilSquarl = 2901,
    CoupleTeam_Fight = 50001,
    TeamBranch = 50002,
    TeamTopClimbingStarFus = 50003,
    TeamTopClimbingGaia = 50004,
    TeamTopClimbingArten = 50005,
    TeamTopClimbingTowerMystery = 50006,
    TeamTopClimbingLostTower = 50007,
}
