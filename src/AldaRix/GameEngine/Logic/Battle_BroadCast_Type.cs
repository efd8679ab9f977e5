/*
 * Battle broadcast kinds numbered 0 to 12 in declaration order, starting at None.
 */
namespace AldaRix.GameEngine.Logic
{
    public enum Battle_BroadCast_Type
    {
        None = 0,
        Type_ContinueKill = 1,
        Type_EndTargetContinueKill = 2,
        Type_BossBeHert = 3,
        Type_GuangMu = 4,
        Type_ZLMonster = 5,
        Type_FirstKill = 6,
        Type_FightTeamArenaKillOther = 7,
        Type_FightTeamArenaKillThis = 8,
        Type_FightTeamArenaCotinueKill = 9,
        Type_FightTeamPKCotinueKill = 10,
        Type_FightTeamPKEndCotinueKill = 11,
        Type_KillCount = 12,
    }
}
