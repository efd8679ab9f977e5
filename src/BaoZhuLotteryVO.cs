/*
 * Holds one lottery pool entry with a goods id string, a float probability and an activity flag.
 * It offers lookups over the loaded pool: one entry by ID, or every entry of either the activity
 * pool or the regular pool.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;
public class BaoZhuLotteryVO : TableVO
{
    public string GoodsId;

    public float Probability;

    public int activity;
    /// <summary>
    /// 是否是活动奖池
    /// </summary>
    public bool IsActivity
    {
        get
        {
            // Any positive activity value marks the entry as part of the activity pool; zero and
            // negative values do not.
            return activity > 0;
        }
    }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("Id", ref this.ID);
        xml.ParseStr("GoodsId", ref this.GoodsId);
        xml.ParseFloat("Probability", ref this.Probability);
        xml.ParseInt("activity",ref activity);
    }

    /// <summary>
    /// Scans the loaded rows and returns the first one with a matching ID, or null.
    /// </summary>
    public static BaoZhuLotteryVO GetBaoZhuLotteryVO(int id)
    {
        BaoZhuLotteryVO vo = null;

        using (DictionaryView<int, BaoZhuLotteryVO>.Enumerator enumerator = ConfigVO<BaoZhuLotteryVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.ID == id)
                {
                    vo = enumerator.Current.Value;
                    break;
                }
            }
        }
        return vo;
    }

    /// <summary>
    /// 获取全部的奖池数据
    /// </summary>
    /// <param name="isActivity">是否是返回活动性奖池物品</param>
    /// <returns></returns>
    public static ListView<BaoZhuLotteryVO> GetAllBaoZhuLotteryData(bool isActivity)
    {
        ListView<BaoZhuLotteryVO> vos = new ListView<BaoZhuLotteryVO>();

        DictionaryView<int, BaoZhuLotteryVO> data = ConfigVO<BaoZhuLotteryVO>.Instance.GetData();
        using (DictionaryView<int, BaoZhuLotteryVO>.Enumerator enumerator = data.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                // With isActivity false, the result holds every entry whose activity is zero or
                // less; the order follows dictionary enumeration.
                if (enumerator.Current.Value.IsActivity == isActivity)
                    vos.Add(enumerator.Current.Value);
            }
        }
        return vos;
    }



}
