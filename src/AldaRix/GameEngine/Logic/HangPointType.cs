namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The hang points of a pet's effects, as DecorationVO.HangPos numbers them: 1 the root
    /// (feet), 3 the hit point (body), 5 the hand (weapon), 13 the head bone.
    /// </summary>
    public enum HangPointType
    {
        Feet = 1,
        Body = 3,
        Weapon = 5,
        Head = 13,
    }
}
