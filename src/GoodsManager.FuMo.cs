using System.Collections.Generic;
using AldaRix.Common;
using Server.Data;

public partial class GoodsManager
{
    /// <summary>
    /// The enchant runes an equipment category takes, by rune tier (FuMoFuSuit): the rune rows of
    /// the FuMo table listing the category, each tier with the first owned goods of its rune, or
    /// null when none is owned.
    /// </summary>
    public static Dictionary<int, GoodsData> GetFuMoFuByCatery(int categoriy)
    {
        Dictionary<int, GoodsData> fuMoDir = new Dictionary<int, GoodsData>();
        ListView<FuMoVO> list = ConfigVO<FuMoVO>.Instance.GetDataList();
        if (list == null)
        {
            return fuMoDir;
        }
        foreach (FuMoVO vo in list)
        {
            if (string.IsNullOrEmpty(vo.Categoriy) || System.Array.IndexOf(vo.Categoriy.Split(','), categoriy.ToString()) < 0)
            {
                continue;
            }
            GoodsData goods = null;
            List<GoodsData> owned = GetGoodsDataListByID(vo.ID);
            if (owned != null && owned.Count > 0)
            {
                goods = owned[0];
            }
            GoodsData old;
            if (!fuMoDir.TryGetValue(vo.FuMoFuSuit, out old) || old == null)
            {
                fuMoDir[vo.FuMoFuSuit] = goods;
            }
        }
        return fuMoDir;
    }
}
