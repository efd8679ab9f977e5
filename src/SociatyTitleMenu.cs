/// <summary>
/// The guild title menu's occupation kinds: the occupations by number (warrior 0, mage 1, archer 2,
/// magic swordsman 3, whose sub-type is physical or magic), and the speed row of the mount tips.
/// </summary>
public static class SociatyTitleMenu
{
    public enum sociatyOccupational
    {
        physicAttack = 0,
        magicAttack = 1,
        passiveAttack = 2,
        mjsOccupational = 3,
        speed = 11,
    }
}
