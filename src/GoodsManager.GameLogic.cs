using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;

/// <summary>
/// The bag queries: a goods in the bag is one of the role's goods that is not worn, lies at site
/// 0 and has a count.
/// </summary>
public partial class GoodsManager
{
    /// <summary>
    /// The goods that a use or equip takes off, shared between the steps of one use.
    /// </summary>
    static List<GoodsData> curUnloadDataList = null;

    private static List<GoodsData> RoleGoodsList
    {
        get { return Global.Data != null && Global.Data.roleData != null ? Global.Data.roleData.GoodsDataList : null; }
    }

    private static bool IsInBag(GoodsData gd)
    {
        return gd != null && gd.Using <= 0 && gd.Site == 0 && gd.GCount > 0;
    }

    /// <summary>
    /// Goods without a time limit carry the same start and end time.
    /// </summary>
    private static bool IsExpired(GoodsData gd)
    {
        DateTime endTime;
        return !string.IsNullOrEmpty(gd.Endtime) && gd.Endtime != gd.Starttime && DateTime.TryParse(gd.Endtime, out endTime)
            && Global.GetCorrectDateTime() >= endTime;
    }

    private static int CountInBag(int goodsID, bool ignoreTime, bool unbindingOnly)
    {
        List<GoodsData> goods = RoleGoodsList;
        int count = 0;
        if (goods == null)
        {
            return 0;
        }
        for (int i = 0; i < goods.Count; i++)
        {
            GoodsData gd = goods[i];
            if (!IsInBag(gd) || gd.GoodsID != goodsID || (unbindingOnly && gd.Binding > 0) || (!ignoreTime && IsExpired(gd)))
            {
                continue;
            }
            count += gd.GCount;
        }
        return count;
    }

    /// <summary>
    /// How many of the goods the bag holds, expired ones left out.
    /// </summary>
    public static int GetTotalGoodsCountByID(int goodsID)
    {
        return CountInBag(goodsID, false, false);
    }

    public static int GetTotalGoodsCountByIDIngnoreTime(int goodsID)
    {
        return CountInBag(goodsID, true, false);
    }

    public static int GetTotalUnBindingGoodsCountByID(int goodsID)
    {
        return CountInBag(goodsID, false, true);
    }

    /// <summary>
    /// The goods with that database ID among the list, or the role's goods.
    /// </summary>
    public static GoodsData GetGoodsDataByDbID(long dbID, List<GoodsData> goods = null)
    {
        goods = goods ?? RoleGoodsList;
        if (goods == null)
        {
            return null;
        }
        for (int i = 0; i < goods.Count; i++)
        {
            if (goods[i] != null && goods[i].Id == dbID)
            {
                return goods[i];
            }
        }
        return null;
    }

    public static GoodsData GetGoodsDataByID(int goodsID)
    {
        List<GoodsData> list = GetGoodsDataListByID(goodsID);
        return list.Count > 0 ? list[0] : null;
    }

    public static List<GoodsData> GetGoodsDataListByID(int goodsID)
    {
        List<GoodsData> result = new List<GoodsData>();
        List<GoodsData> goods = RoleGoodsList;
        if (goods == null)
        {
            return result;
        }
        for (int i = 0; i < goods.Count; i++)
        {
            if (IsInBag(goods[i]) && goods[i].GoodsID == goodsID)
            {
                result.Add(goods[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// The bag's open grids.
    /// </summary>
    public static int GetTotalMaxBagGridCount()
    {
        return Global.Data != null && Global.Data.roleData != null ? Global.Data.roleData.BagNum : 0;
    }

    /// <summary>
    /// The open grids no goods lies in.
    /// </summary>
    public static int GetBaoGuoSpaceCount()
    {
        List<GoodsData> goods = RoleGoodsList;
        int used = 0;
        if (goods != null)
        {
            for (int i = 0; i < goods.Count; i++)
            {
                if (IsInBag(goods[i]))
                {
                    used++;
                }
            }
        }
        return Math.Max(0, GetTotalMaxBagGridCount() - used);
    }

    public static int LastBagCount()
    {
        return GetBaoGuoSpaceCount();
    }

    public static int GetBackEmptyCount()
    {
        return GetBaoGuoSpaceCount();
    }
}
