using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;

/// <summary>
/// The equipment questions: which goods are a mount's gear (saddle, collar, horse pedal and
/// ornament; the mount itself is not), and how many excellence attributes a piece has.
/// An awakened piece can be used only once the role's god-head level reaches the limit of its
/// awakening level.
/// </summary>
public static class EquipManager
{
    public static bool IsMountEquip(GoodVO goodVO)
    {
        return goodVO != null && goodVO.Categoriy >= (int)ItemCategories.Saddle && goodVO.Categoriy <= (int)ItemCategories.Ornament;
    }

    public static bool IsMountEquip(int goodsID)
    {
        return IsMountEquip(ConfigVO<GoodVO>.Instance.GetData(goodsID));
    }

    public static bool IsMountEquip(GoodsData goodsData)
    {
        return goodsData != null && IsMountEquip(goodsData.GoodsID);
    }

    /// <summary>
    /// How many excellence attributes a piece carries.
    /// </summary>
    public static int GetZhuoyueAttributeCount(Dictionary<long, double> excellenceDic)
    {
        return excellenceDic == null ? 0 : excellenceDic.Count;
    }

    public static int GetZhuoyueAttributeCount(GoodsData goodsData)
    {
        return GetZhuoyueAttributeCount(goodsData.ExcellenceDic);
    }

    /// <summary>
    /// Puts a mount gear on, in place of the one worn of its kind, or takes it off when worn.
    /// </summary>
    public static void ProcessMountEquip(GoodsData goodsData)
    {
        if (!IsMountEquip(goodsData))
        {
            return;
        }
        if (goodsData.Using == 1)
        {
            GoodsManager.HandleMountEquip(null, goodsData);
            return;
        }
        int categoriy = GoodVOLogic.GetCategoriyByGoodsID(goodsData.GoodsID);
        GoodsData worn = null;
        foreach (GoodsData data in GoodsManager.GetMountUsingGoodsDataList().Values)
        {
            if (data != null && GoodVOLogic.GetCategoriyByGoodsID(data.GoodsID) == categoriy)
            {
                worn = data;
                break;
            }
        }
        GoodsManager.HandleMountEquip(goodsData, worn);
    }

    /// <summary>
    /// The worn mount gear of a strengthen slot: 0 the saddle, 1 the collar, 2 the horse pedal,
    /// 3 the ornament; null for an empty or other slot.
    /// </summary>
    public static GoodsData GetGoodsDataFromMountData(int pos)
    {
        if (pos < 0 || pos > (int)ItemCategories.Ornament - (int)ItemCategories.Saddle || Super.GData.MountUsingGoodsDataList == null)
        {
            return null;
        }
        int categoriy = (int)ItemCategories.Saddle + pos;
        foreach (GoodsData data in Super.GData.MountUsingGoodsDataList.Values)
        {
            if (data != null && GoodVOLogic.GetCategoriyByGoodsID(data.GoodsID) == categoriy)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// The forge rate a goods adds to one of its base properties (by property index; the
    /// properties the forge table does not raise give 0). qianghuaLevel is the forge level to use;
    /// 1000 means none was given: the role's own piece then takes the forge level of its part, any
    /// other the goods' own.
    /// </summary>
    public static double GetEquipForgeAddBaseValue(GoodsData gd, int extPropIndex, bool isMySelf, int qianghuaLevel)
    {
        if (gd == null)
        {
            return 0;
        }
        int forgeLevel = qianghuaLevel;
        if (forgeLevel == 1000)
        {
            forgeLevel = gd.Forge_level;
            if (isMySelf)
            {
                RoleEquipData partData = UIGlobal.GetRoleEquipDataByEquipType(gd);
                if (partData != null)
                {
                    forgeLevel = partData.byForge_lv;
                }
            }
        }
        if (forgeLevel <= 0)
        {
            return 0;
        }
        CQQiangHuaVO vo = ConfigVO<CQQiangHuaVO>.Instance.GetData(forgeLevel);
        if (vo == null)
        {
            return 0;
        }
        switch (extPropIndex)
        {
            case 3: return vo.MinDefenseV;
            case 4: return vo.MaxDefenseV;
            case 5: return vo.MinMDefenseV;
            case 6: return vo.MaxMDefenseV;
            case 7: return vo.MinAttackV;
            case 8: return vo.MaxAttackV;
            case 9: return vo.MinMAttackV;
            case 10: return vo.MaxMAttackV;
            case 13: return vo.Life;
            case 18: return vo.HitV;
            case 19: return vo.Dodge;
            case 47: return vo.MinDAttackV;
            case 48: return vo.MaxDAttackV;
        }
        return 0;
    }

    /// <summary>
    /// The goods IDs of each buffer kind's levels, read once from the system parameters.
    /// </summary>
    private static Dictionary<int, int[]> s_BufferGoodsIDs = new Dictionary<int, int[]>();

    /// <summary>
    /// The goods of a level (from 0) of a buffer kind (BufferGoodTypes): the WuXue levels are
    /// "WuXueBufferGoodsIDs", the JingMai levels "JingMaiBufferGoodsIDs". 0 for a level past the
    /// list or a kind without one.
    /// </summary>
    public static int GetBufferGoodsID(int bufferType, int index)
    {
        int[] goodsIDs;
        if (!s_BufferGoodsIDs.TryGetValue(bufferType, out goodsIDs))
        {
            string paramName = null;
            if (bufferType == (int)BufferGoodTypes.eWuXue)
            {
                paramName = "WuXueBufferGoodsIDs";
            }
            else if (bufferType == (int)BufferGoodTypes.eJingMai)
            {
                paramName = "JingMaiBufferGoodsIDs";
            }
            goodsIDs = paramName != null ? ConfigSystemParam.GetSystemParamIntArrayByName(paramName, ',') : null;
            s_BufferGoodsIDs[bufferType] = goodsIDs;
        }
        if (goodsIDs == null || index < 0 || index >= goodsIDs.Length)
        {
            return 0;
        }
        return goodsIDs[index];
    }

    /// <summary>
    /// Drops the goods IDs read from the system parameters.
    /// </summary>
    public static void ClearData()
    {
        s_BufferGoodsIDs.Clear();
    }

    public static bool IsCanUseJueXing(GoodsData goodsData)
    {
        if (goodsData == null || goodsData.EquipAwakeLevel <= 0)
        {
            return true;
        }
        EquipJueXingVO vo = EquipJueXingVO.GetDataByID(goodsData.EquipAwakeLevel);
        return vo == null || Global.Data.roleData.GodHeadLevel >= vo.ShenGeLimit;
    }

    /// <summary>
    /// The rate a piece's excellence attributes add to its defence (DefensePercent).
    /// </summary>
    public static double GetZhuoYueAddRates(GoodsData gd)
    {
        return GetZhuoYuePropValue(gd, (int)ExtProp.DefensePercent);
    }

    /// <summary>
    /// The rate a piece's excellence attributes add to its attack (AttackPercent).
    /// </summary>
    public static double GetZhuoYueAddAttackRates(GoodsData gd)
    {
        return GetZhuoYuePropValue(gd, (int)ExtProp.AttackPercent);
    }

    private static double GetZhuoYuePropValue(GoodsData gd, int propID)
    {
        double value = 0;
        if (gd == null || gd.ExcellenceDic == null)
        {
            return value;
        }
        foreach (KeyValuePair<long, double> item in gd.ExcellenceDic)
        {
            if (GoodsManager.GetIDByStoreKey(item.Key) == propID)
            {
                value += item.Value;
            }
        }
        return value;
    }

    /// <summary>
    /// How many worn mount gears are of this quality or better.
    /// </summary>
    public static int GetMountQualityNum(int quality)
    {
        int wornCount = 0;
        foreach (GoodsData data in Super.GData.MountUsingGoodsDataList.Values)
        {
            if (data != null && Super.GetGoodsQuality(data.GoodsID) >= quality)
            {
                wornCount++;
            }
        }
        return wornCount;
    }

    /// <summary>
    /// How many worn mount gears are of this tier (suit) or higher.
    /// </summary>
    public static int GetMountQualityClassLv(int classLv)
    {
        int wornCount = 0;
        foreach (GoodsData data in Super.GData.MountUsingGoodsDataList.Values)
        {
            if (data == null)
            {
                continue;
            }
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
            if (goodVO != null && goodVO.SuitID >= classLv)
            {
                wornCount++;
            }
        }
        return wornCount;
    }

    /// <summary>
    /// A worn equipment piece whose durability (Strong) has run out, or null.
    /// </summary>
    public static GoodsData GetAnyBrokenEquip()
    {
        foreach (GoodsData data in Super.GData.RoleUsingGoodsDataList.Values)
        {
            if (data == null)
            {
                continue;
            }
            int categoriy = GoodVOLogic.GetCategoriyByGoodsID(data.GoodsID);
            if (categoriy >= (int)EquipCategoriy.MinCategoriy && categoriy < (int)EquipCategoriy.MaxCategoriy && data.Strong <= 0)
            {
                return data;
            }
        }
        return null;
    }
}
