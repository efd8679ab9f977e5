using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Server.Data;

/// <summary>
/// The combat power of the role's parts: a goods as worn; the wing, soul weapon and holy shield
/// of a tier and star as their tables give it (0 for a tier and star the table lacks); an
/// inscription as the sum of its properties, each times the power its property row gives; a pet
/// and a gem as the sum of their properties, each over the combat rate of its property.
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

    /// <summary>
    /// A pet's star properties and genius properties at its star, tier and level, plus its
    /// awakening power.
    /// </summary>
    public static double GetPetCombatForce(GoodsData petData)
    {
        if (petData == null)
        {
            return 0;
        }
        PetVO petVo = ConfigVO<PetVO>.Instance.GetData(petData.GoodsID);
        if (petVo == null)
        {
            return 0;
        }
        PetStarVO starVo = PetStarVO.GetPetVOByLevelAndId(petData.GoodsID, petData.AppendPropLev);
        Dictionary<int, double> rates = ConfigSomething.GetCombatForceInfo();
        double zhandouli = 0;
        if (starVo != null && starVo.starPropertyDir != null)
        {
            foreach (var item in starVo.starPropertyDir)
            {
                RoleTipVO roleVo = ConfigVO<RoleTipVO>.Instance.GetData(item.Key);
                if (roleVo == null || (petVo.GeniusPropertyDir != null && petVo.GeniusPropertyDir.ContainsKey(roleVo.ZiDuan)))
                {
                    continue;
                }
                zhandouli += GetPropZhanLi(rates, item.Key, item.Value);
            }
        }
        if (petVo.GeniusPropertyDir != null)
        {
            foreach (var item in petVo.GeniusPropertyDir)
            {
                int type = (int)(ExtProp)Enum.Parse(typeof(ExtProp), item.Key);
                zhandouli += GetPropZhanLi(rates, type, PetDataController.CalcuateCurrentPropertyNew(petData, starVo, petVo, null, null, type));
            }
        }
        zhandouli += PetDataController.GetPetAwarkPower(petData);
        return zhandouli;
    }

    /// <summary>
    /// A gem's properties (its goods' EquipProps).
    /// </summary>
    public static double GetBaoShiCombatForce(GoodsData goodsData)
    {
        if (goodsData == null)
        {
            return 0;
        }
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodVO == null || goodVO.EquipProps == null)
        {
            return 0;
        }
        Dictionary<int, double> rates = ConfigSomething.GetCombatForceInfo();
        double zhandouli = 0;
        for (int i = 0; i < goodVO.EquipProps.Length; i++)
        {
            zhandouli += GetPropZhanLi(rates, i, goodVO.EquipProps[i]);
        }
        return zhandouli;
    }

    private static double GetPropZhanLi(Dictionary<int, double> rates, int prop, double value)
    {
        double rate;
        if (value <= 0 || rates == null || !rates.TryGetValue(prop, out rate) || rate <= 0)
        {
            return 0;
        }
        return value / rate;
    }
}
