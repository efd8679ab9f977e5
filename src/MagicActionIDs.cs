/// <summary>
/// Magic action kinds (MagicInfoVO.MagicType) that target selection treats apart.
/// </summary>
public enum MagicActionIDs
{
    MAGIC_GUOUNDGENERAL = 1,
    MAGIC_BIDONG = 2,
    MAGIC_BLOODTRANS = 3,
}
