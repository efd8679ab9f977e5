using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;

/// <summary>
/// The room left in the sprite storage (bag 2000, the goods of Global.Data.JinDanGoodsDataList)
/// and in the storage of the ZhongShen draw (bag 2001), and the element fruit goods.
/// </summary>
public partial class GoodsManager
{
    private const int JingLingCangKuNum = 120;

    public const int ZhongShenCangKuNum = 120;

    /// <summary>
    /// The element fruits, in the order the role window lists them.
    /// </summary>
    public static int[] YSGuoShiArr = new int[] { 6408, 6409, 6410, 6411, 6412, 6414, 6415, 6418, 6416, 6417 };

    /// <summary>
    /// Whether the sprite storage can take usePosNum more goods.
    /// </summary>
    public static bool IsJingLingCangKuAvailable(int usePosNum)
    {
        List<GoodsData> goodsList = Global.Data.JinDanGoodsDataList;
        int count = goodsList != null ? goodsList.Count : 0;
        return count + usePosNum <= JingLingCangKuNum;
    }

    /// <summary>
    /// Whether the ZhongShen storage can take usePosNum more goods.
    /// </summary>
    public static bool IsZhongShenCangKuAvailable(int usePosNum)
    {
        List<GoodsData> goodsList = Global.Data.ZhongShenGoodsDataList;
        int count = goodsList != null ? goodsList.Count : 0;
        return count + usePosNum <= ZhongShenCangKuNum;
    }
}
