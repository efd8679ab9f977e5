using AldaRix.GameEngine.Logic;

/// <summary>
/// Role property multipliers that Global.GetCurrentRoleProp(2, index) reads, as ExtProp indexes.
/// </summary>
public enum RoleBuffProps
{
    PhDefenseMultiplyOrg = ExtProp.IncreasePhyDefense,
    MaDefenseMultiplyOrg = ExtProp.IncreaseMagDefense,
    MCritMultiply = ExtProp.FatalAddition,
    AttackMultiplyOrg = ExtProp.AttackPercent,
    MDefense = ExtProp.MaDefense,
}
