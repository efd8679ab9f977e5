using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Server.Data;

/// <summary>
/// The combat power of the role's parts: a goods as worn; the wing, soul weapon and holy shield
/// of a tier and star as their tables give it (0 for a tier and star the table lacks); an
/// inscription as the sum of its properties, each times the power its property row gives.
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

    public static double GetWingCombatForce(int wingID, int forgeLevel)
    {
        WingStarItem item = WingStarVO.GetWingStartItem(wingID.ToString(), forgeLevel.ToString());
        return item != null ? item.ZhanLi : 0;
    }

    public static double GetMingWenZhanDouLi(GoodsData goodsData)
    {
        double zhandouli = 0;
        if (goodsData == null)
        {
            return zhandouli;
        }
        zhandouli += GetEpigraphPropsZhanLi(goodsData.Epigraph_BaseProps);
        zhandouli += GetEpigraphPropsZhanLi(goodsData.Epigraph_RandomProps);
        return zhandouli;
    }

    private static double GetEpigraphPropsZhanLi(System.Collections.Generic.Dictionary<long, double> props)
    {
        double zhandouli = 0;
        if (props == null)
        {
            return zhandouli;
        }
        foreach (var prop in props)
        {
            EpigraphPropertyVO vo = EpigraphPropertyVO.GetKaiFuhuoDongChongJiVo((int)prop.Key);
            if (vo != null)
            {
                zhandouli += prop.Value * vo.ZhanLi;
            }
        }
        return zhandouli;
    }
}
