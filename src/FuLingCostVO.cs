/*
 * Holds the fuling cost row for one quality and answers whether the backpack holds enough of the
 * required item. CopyFrom splits ItemCost into a goods ID, a required count and a sales goods ID.
 * BackPackIsEnough adds up the stacks of that goods ID and reports the shortfall. Static helpers
 * fetch rows by ID or by quality from the ConfigVO<FuLingCostVO> table.
 */
using System;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;
/// <summary>
/// 附灵消耗类表
/// </summary>
public class FuLingCostVO : TableVO
{
    public int Quality;
    public string ItemCost;
    /// <summary>
    /// 物品id
    /// </summary>
    public int NeedGoodsId;
    /// <summary>
    /// 总需求数
    /// </summary>
    public int NeedTotalCount;
    /// <summary>
    /// 续费 物品id
    /// </summary>
    public int NeedGoodSalesID;
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseInt("Quality", ref Quality);
        xml.ParseStr("ItemCost", ref ItemCost);

        if (!string.IsNullOrEmpty(ItemCost))
        {
            string[] itemCostStrArr = ItemCost.Split(',');
            // Needs at least three comma fields. For example, "1001,5,2002" sets goods ID 1001,
            // count 5 and sales ID 2002; with fewer fields the three values are left as they were.
            if (itemCostStrArr != null && itemCostStrArr.Length >= 3)
            {
                NeedGoodsId = Global.SafeConvertToInt32(itemCostStrArr[0]);
                NeedTotalCount = Global.SafeConvertToInt32(itemCostStrArr[1]);
                NeedGoodSalesID = Global.SafeConvertToInt32(itemCostStrArr[2]);
            }
        }
    }

    /// <summary>
    /// 背包物品是否足够
    /// </summary>
    /// <param name="differeCount">缺少数量</param>
    /// <returns></returns>
    public bool BackPackIsEnough(out int differeCount)
    {
        // The shortfall starts at the full requirement. When no stack of the item exists, the
        // method returns false with all of NeedTotalCount missing, even when NeedTotalCount is 0.
        differeCount = NeedTotalCount;
        bool b = false;
        var lstGoodsDataList = GoodsManager.GetGoodsDataListByID(this.NeedGoodsId);

        if (lstGoodsDataList == null || lstGoodsDataList.Count <= 0)
            return b;
        int totalCount = 0;
        // Counts from every stack are summed. With a need of 10 and stacks of 3 and 4, the total
        // is 7, giving false and a shortfall of 3.
        for (int i = 0; i < lstGoodsDataList.Count; i++)
        {
            totalCount += lstGoodsDataList[i].GCount;
        }

        b = (totalCount >= NeedTotalCount);

        if (b)
        {
            differeCount = 0;
        }
        else
        {//需要计算物品 缺少差数
            differeCount = NeedTotalCount - totalCount;
        }
        return b;
    }

    public static FuLingCostVO GetDataByID(int id)
    {
        return ConfigVO<FuLingCostVO>.Instance.GetData(id);
    }

    public static FuLingCostVO GetDataByQuality(int quality)
    {
        // Returns the first non-null row in enumeration order that has this quality, or null.
        var enumrator = GetEnumrator();
        while (enumrator.MoveNext())
        {
            FuLingCostVO info = enumrator.Current.Value;
            if (info == null)
                continue;
            if (info.Quality == quality)
                return info;
        }
        return null;
    }

    public static DictionaryView<int, FuLingCostVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<FuLingCostVO>.Instance.GetData().GetEnumerator();
    }
}
