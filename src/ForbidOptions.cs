public enum ForbidOptions
{
    CoupleTeam_Fight = 50001,
    TeamBranch = 50002,
    TeamBloodCastle = 50003,
    TeamDevilSquarl = 50004,
    TeamTopClimbingStarFus = 50005,
    TeamTopClimbingGaia = 50006,
    TeamTopClimbingArten = 50007,
    TeamTopClimbingTowerMystery = 50008,
    TeamTopClimbingLostTower = 50009,
}
