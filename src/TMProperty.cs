/// <summary>
/// Property ids and kinds that the talent window names.
/// </summary>
public static class TMProperty
{
    /// <summary>
    /// RoleTipVO ids of role properties; the four base stats are 23 to 26 as the current-prop
    /// lookup numbers them.
    /// </summary>
    public enum RoleTipID
    {
        Strength = 23,
        Intelligence = 24,
        Dexterity = 25,
        Constitution = 26,
        VskillParam = 10001,
        Qianshu = 10002,
        ASOSAttackDamage = 10003,
        ANYSATTACKAdded = 10004,
    }

    /// <summary>
    /// Talent tree kinds (TianFuType), numbered from 1 as the tree effects are indexed.
    /// </summary>
    public enum GuruTalentType
    {
        Red = 1,
        Blue = 2,
        Green = 3,
    }
}
