/*
 * Enum of buff status codes with fixed values 0 to 13; Null is zero, so unset fields read as Null.
 */
namespace Server.Data
{
    public enum BuffStatus
    {
        Null = 0,
        ChuanDao = 1,
        DefSlow = 2,
        DingShen = 3,
        FangZhu = 4,
        Fight = 5,
        GuardState = 6,
        HuiCheng = 7,
        MianShang = 8,
        Silence = 9,
        Tangrap = 10,
        VIPTrying = 11,
        Vertigo = 12,
        YinShen = 13,
    }
}
