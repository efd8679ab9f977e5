/*
 * Protobuf extract state: an error code, an expLingLi value, and a per-goods list that is merged
 * and read by goods ID.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ShengeExtractInfo
{
    [ProtoMember(1)]
    public int errorCode;
    [ProtoMember(2)]
    public int expLingLi;
    [ProtoMember(3)]
    public List<GoodsExtractData> goodsInfos;
    /// <summary>
    /// Every stored entry with the incoming Goods_Id is removed before the new one is appended, so
    /// each ID ends with one entry. If infos repeats an ID, the later entry wins. infos must not be
    /// null.
    /// </summary>
    public void UpdateGoodsInfos(List<GoodsExtractData> infos)
    {
        if (goodsInfos == null)
        {
            goodsInfos = new List<GoodsExtractData>();
        }
        foreach (GoodsExtractData info in infos)
        {
            goodsInfos.RemoveAll(item => item.Goods_Id == info.Goods_Id);
            goodsInfos.Add(info);
        }
    }
    /// <summary>
    /// Returns that goods' Goods_Count, or 0 when the list is null or has no entry for the ID.
    /// </summary>
    public int GetTodayLianLingCountByGoodId(int goodsID)
    {
        GoodsExtractData info = goodsInfos == null ? null : goodsInfos.Find(item => item.Goods_Id == goodsID);
        return info == null ? 0 : info.Goods_Count;
    }
}
