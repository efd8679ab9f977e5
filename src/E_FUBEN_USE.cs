/// <summary>
/// FuBen use values: NO_OPEN is 0 and the others are 2, 3, 16 and 17.
/// </summary>
public enum E_FUBEN_USE
{
    NO_OPEN = 0,
    JINGYAN = 2,
    JINBI = 3,
    ANGEL = 16,
    IMPEL_LAND = 17,
}
