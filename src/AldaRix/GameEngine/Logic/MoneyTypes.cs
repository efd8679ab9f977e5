/*
 * Numeric currency ids; several names are aliases sharing one value.
 */
namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Currency ids as the config and server send them; the same numbers as CostType.
    /// </summary>
    public enum MoneyTypes
    {
        /// <summary>
        /// None, at -1, lies outside every real id, so it can mark no currency.
        /// </summary>
        None = -1,
        Exp = 0,
        TongQian = 1,
        /// <summary>
        /// JinBi and YinLiang are both 8, so they compare equal, cannot both be switch case labels,
        /// and ToString on 8 gives only one of the two names.
        /// </summary>
        JinBi = 8,
        YinLiang = 8,
        YuanBao = 40,
        ZuanShi = 40,
        BindYuanBao = 50,
        ZhanGong = 95,
        ChengJiu = 110,
        ShengWang = 113,
        ZhanHun = 114,
        ZhanHunMoney = 114,
        ZhanChangMoney = 118,
        HunJing = 119,
        BaraveMoney = 120,
        JunGongZhi = 121,
        LieShaZhi = 122,
        JingYuanZhi = 123,
        LuckMoney = 124,
        FairyLingJing = 126,
        SpriteMoney = 127,
        DigMoney = 128,
        DigScore = 129,
        JiFenZhi = 130,
        PowderOfOrnament = 132,
        SurfaceMoney = 134,
        EquipPower = 136,
        GalaxyMoney = 137,
        GalaxyCallMoney = 138,
        ElementGuardMoney = 139,
        GuardMoney = 140,
        Divine = 141,
        HighDivine = 142,
        GodTreasureElite = 333,
        GodTreasureKey = 334,
        ShenYao = 334,
        GodHeadLingLi = 336,
    }
}
