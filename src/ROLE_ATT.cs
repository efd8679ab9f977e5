using AldaRix.GameEngine.Logic;

/// <summary>
/// Role attribute ids (RoleTipVO ids) of the min/max pairs a fashion shows as one range, and the
/// ids of the crafted bonus added to both ends, under which the range is shown.
/// </summary>
public enum ROLE_ATT
{
    ROLEATT_PHYDEF = 3,
    ROLEATT_PHYDEF_MAX = 4,
    ROLEATT_PHYATTRACK = 5,
    ROLEATT_PHYATTRACK_MAX = 6,
    ROLEATT_SPELLDEF = 7,
    ROLEATT_SPELLDEF_MAX = 8,
    ROLEATT_SPELLATTACK = 9,
    ROLEATT_SPELLATTACK_MAX = 10,
    ROLEATT_PHYDEF_G = (int)ExtProp.PhDefense,
    ROLEATT_PHYATTRACK_G = (int)ExtProp.Attack,
    ROLEATT_SPELLDEF_G = (int)ExtProp.MaDefense,
    ROLEATT_SPELLATTACK_G = (int)ExtProp.Mattack,
}
