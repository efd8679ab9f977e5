/*
 * Holds one rank reward row read from XML, with a rank, three private goods strings and a minimum
 * score. GetGoodsData merges up to three goods strings into one dictionary, filtering the second
 * and third by the current role's occupation. GetIDbyScore maps a score to the first row, in
 * enumeration order, whose threshold the score reaches.
 */
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.Common;
using Server.Data;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 中身活动排行榜奖励表
/// </summary>
public partial class ZhongShenRankAwardVO : TableVO
{
    /// <summary>
    /// 第几名
    /// </summary>
    public int Rank;

    /// <summary>
    /// 物品ID1
    /// </summary>
    private string Goods1;

    /// <summary>
    /// 物品Id2
    /// </summary>
    private string Goods2;

    /// <summary>
    /// 物品Id3
    /// </summary>
    private string Goods3;

    /// <summary>
    /// 对应名次需要达成的分数阀值
    /// </summary>
    public int ScoreMin;

    /// <summary>
    /// 构建
    /// </summary>
    public ZhongShenRankAwardVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Rank", ref this.Rank);
        xml.ParseStr("Goods1", ref this.Goods1);
        xml.ParseStr("Goods2", ref this.Goods2);
        xml.ParseStr("Goods3", ref this.Goods3);
        xml.ParseInt("ScoreMin", ref this.ScoreMin);
    }

    // 获取奖励物品
    public static DictionaryView<int, GoodsData> GetGoodsData(string Goods1,string Goods2,string Goods3 = "")
    {
        // The first string is used as parsed, with no occupation filter or GoodVO check. Goods2
        // and Goods3 go through AddDic, and an empty Goods3, which is the default, adds nothing.
        DictionaryView<int, GoodsData> goodsDic = GoodsManager.ParseArray(Goods1, false);
        AddDic(goodsDic,Goods2);
        AddDic(goodsDic,Goods3);
        return goodsDic;
    }

    private static void  AddDic(DictionaryView<int, GoodsData> goodsDic,string goodLine)
    {
        if (string.IsNullOrEmpty(goodLine))
            return;
        DictionaryView<int,GoodsData> reward = GoodsManager.ParseArray(goodLine,false);
        if (reward != null)
        {
            using (var controlData = reward.GetEnumerator())
            {
                while (controlData.MoveNext())
                {
                    int index = controlData.Current.Key;
                    GoodsData data = controlData.Current.Value;
                    // An entry whose goods ID has no GoodVO row is left out completely.
                    GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                    if (goodVo != null)
                    {
                        // A ToOccupation of 0 or more limits the item to that occupation. The
                        // role's occupation is first reduced with CalcOriginalOccupationID, and
                        // items that do not match are skipped. Items with a negative ToOccupation
                        // are kept for any role.
                        if ((int)goodVo.ToOccupation >= 0)
                        {                          
                            if(Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) != goodVo.ToOccupation)
                                continue;
                        }

                        // Merging uses the index key from ParseArray, not the goods ID. An
                        // existing key has this entry's GCount added to the stored GoodsData, so 5
                        // plus 3 gives 8; otherwise the entry is inserted as is.
                        if (!goodsDic.ContainsKey(index))
                        {
                            goodsDic.Add(index, data);
                        }
                        else
                        {
                            goodsDic[index].GCount += data.GCount;
                        }
                    }
                }
            }         
        }
    }

    /// <summary>
    /// 根据分数获取奖励ID
    /// </summary>
    public static int GetIDbyScore(long score)
    {
        int rankID = 0;
        DictionaryView<int, ZhongShenRankAwardVO> dic = ConfigVO<ZhongShenRankAwardVO>.Instance.GetData();
        if (dic != null)
        {
            // Takes the first row in enumeration order whose ScoreMin the score reaches, so the
            // result depends on rows being enumerated from the highest threshold down. With
            // thresholds 1000, 500 and 0 in that order, a score of 700 gives the 500 row. No
            // match, or no table, returns 0.
            using (var controlData = dic.GetEnumerator())
            {
                while (controlData.MoveNext())
                {
                    ZhongShenRankAwardVO vo = controlData.Current.Value;
                    if (score >= vo.ScoreMin)
                    {
                        rankID = vo.ID;
                        break;
                    }
                }
            }
        }
        return rankID;
    }

};
