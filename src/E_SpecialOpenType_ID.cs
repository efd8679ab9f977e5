/// <summary>
/// Special open type IDs for FightTeam features, numbered 1 to 3.
/// </summary>
public enum E_SpecialOpenType_ID
{
    FightTeamTrail = 1,
    FightTeamEscort = 2,
    FightTeamEscortNow = 3,
}
