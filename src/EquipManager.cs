using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;

/// <summary>
/// The equipment questions: which goods are a mount's gear (saddle, collar, horse pedal and
/// ornament; the mount itself is not), and how many excellence attributes a piece has.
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
}
