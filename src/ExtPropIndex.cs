using AldaRix.GameEngine.Logic;

/// <summary>
/// Slots of a goods' extra property array: the same numbers as ExtProp; ExtPropCount is the
/// number of configured slots.
/// </summary>
public enum ExtPropIndex
{
    MinDefense = (int)ExtProp.MinDefense,
    MaxDefense = (int)ExtProp.MaxDefense,
    MinMDefense = (int)ExtProp.MinMDefense,
    MaxMDefense = (int)ExtProp.MaxMDefense,
    MinAttack = (int)ExtProp.MinAttack,
    MaxAttack = (int)ExtProp.MaxAttack,
    MinMAttack = (int)ExtProp.MinMAttack,
    MaxMAttack = (int)ExtProp.MaxMAttack,
    HitV = (int)ExtProp.HitV,
    ExtPropCount = (int)ExtProp.Max_Configed + 1,
}
