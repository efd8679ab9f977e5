using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Server.Data;

/// <summary>
/// The combat power of the role's parts: a goods as worn, and the soul weapon and holy shield of
/// a tier and star as their tables give it (0 for a tier and star the table lacks).
/// </summary>
public static class CombatforceCtr
{
    public static double GetGoodsDataCombatForce(GoodsData goodsData, bool isSelf)
    {
        return GoodsManager.GetGoodsDataZhanLiByWear(goodsData, isSelf);
    }

    public static int GetHunQiCombatForce(int suit, int star)
    {
        HunQiVO vo = HunQiVO.GetHunQiVoByLevelAndJieShu(suit, star);
        return vo != null ? vo.ZhanLi : 0;
    }

    public static int GetDunPaiCombatForce(int level, int star)
    {
        DictionaryView<int, HolyShieldVO>.Enumerator enumerator = HolyShieldVO.GetEnumrator();
        while (enumerator.MoveNext())
        {
            HolyShieldVO vo = enumerator.Current.Value;
            if (vo != null && vo.Level == level && vo.Star == star)
            {
                return vo.ZhanLi;
            }
        }
        return 0;
    }
}
