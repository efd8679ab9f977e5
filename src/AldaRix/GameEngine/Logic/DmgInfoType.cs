/*
 * Floating combat text kinds, numbered 0 to 25.
 */
namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The kinds of floating combat text, in the order of DamageInfoManager.SpecialPrefix.
    /// </summary>
    public enum DmgInfoType
    {
        /// <summary>
        /// The values run without gaps, so each kind is also a position in a 26-entry list, and
        /// inserting a kind shifts every later value.
        /// </summary>
        Normal = 0,
        LeaderNormal = 1,
        Special = 2,
        ExpChange = 3,
        CoinChange = 4,
        Miss = 5,
        LuckAttack = 6,
        ZhuoYueAttack = 7,
        XiShou = 8,
        FanTan = 9,
        JiFen = 10,
        HuiFu = 11,
        PoFang = 12,
        HolyShield = 13,
        DoubleHurt = 14,
        DingShen = 15,
        Vertigo = 16,
        ElementMianYi = 17,
        JianSu = 18,
        ElementZhongHe = 19,
        MianYi = 20,
        ElementDamage = 21,
        PetAttack = 22,
        PetAttackSpecial = 23,
        ElementLuckAttack = 24,
        ElementPoFang = 25,
    }
}
