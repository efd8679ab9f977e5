namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The colour of a sprite's blood bar.
    /// </summary>
    public enum BloodColorStyle
    {
        None = 0,
        Self = 1,
        MyRoleRed = 2,
        Teamate = 3,
        Peace = 4,
        Enemy = 5,
        BOSS_Blue = 6,
    }
}
