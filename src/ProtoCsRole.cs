/// <summary>
/// Role protocol constants: the bag kinds that BagSystemVO keys by.
/// </summary>
public static class ProtoCsRole
{
    public enum KINDBAGID
    {
        KE_CANGKU = 1,
        KE_LINGYU = 2,
        KE_LINGYU2 = 3,
    }
}
