/// <summary>
/// Six attribute kinds numbered 1 to 6, so zero names no member.
/// </summary>
public enum AttriChinese
{
    ANGLEDEFENCE = 1,
    HUMANATTACKMAX = 2,
    MAGICATTACKMAX = 3,
    LIFEMAX = 4,
    ANGLEHIT = 5,
    ANGLEPARRY = 6,
}
