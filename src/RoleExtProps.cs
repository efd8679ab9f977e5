using AldaRix.GameEngine.Logic;

/// <summary>
/// Washed equipment properties the fighting-power sum reads, as ExtProp indexes.
/// </summary>
public enum RoleExtProps
{
    AttackLow = ExtProp.MinAttack,
    HitLevel = ExtProp.HitV,
    CriticalLevel = ExtProp.FatalAttack,
    MCriticalLevel = ExtProp.DoubleAttack,
    PDDecRate = ExtProp.DecreaseInjurePercent,
    PDValue = ExtProp.DecreaseInjureValue,
    PhDefense = ExtProp.PhDefense,
}
