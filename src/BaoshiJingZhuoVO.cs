/*
 * Filters its own loaded merge table by MergeType and returns the matches typed as the base
 * GoodsMergeItemsVO. An absent or empty table gives an empty list, never null.
 */
using UnityEngine;
using AldaRix.Common;

/// <summary>
/// 宝石精粹VO
/// </summary>
public class BaoshiJingZhuoVO : GoodsMergeItemsVO{

    public static ListView<GoodsMergeItemsVO> GetMergesListByType(int mergeType) {
        ListView<GoodsMergeItemsVO> vos = new ListView<GoodsMergeItemsVO>();
        ListView<BaoshiJingZhuoVO> data = ConfigVO<BaoshiJingZhuoVO>.Instance.GetDataList();
        if (data != null && data.Count > 0)
        {
            ListView<BaoshiJingZhuoVO>.Enumerator enumerator = data.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Matches are added in table order.
                if (enumerator.Current.MergeType == mergeType)
                {
                    vos.Add(enumerator.Current);
                }
            }
        }
        return vos;
    }
}
