using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// 中身的奖励表
/// </summary>
public partial class ZhongShenAwardVO : TableVO
{
    /// <summary>
    /// 掉落的物品ID
    /// </summary>
    public string Goods;

    /// <summary>
    /// 物品类型
    /// </summary>
    public int GoodType;

    /// <summary>
    /// 物品的数量
    /// </summary>
    public int GoodsNum;

    /// <summary>
    /// 物品使用的权重
    /// </summary>
    public int Weight;

    /// <summary>
    /// 如果是组合物品，配置能保底的传奇或者圣物，
    /// 代表从那个物品开始起保底，
    /// 保底起始的物品读条+保底物品的数量*物品的数量+物品的开箱时间是总的读条时间
    /// </summary>
    public string Pretect;


    /// <summary>
    /// 构建
    /// </summary>
    public ZhongShenAwardVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        // The base class reads the shared columns first; the fields below are specific to this
        // table.
        base.CopyFrom(xml);
        xml.ParseStr("Goods", ref this.Goods);
        xml.ParseInt("GoodType", ref this.GoodType);
        xml.ParseInt("GoodsNum", ref this.GoodsNum);
        xml.ParseInt("Weight", ref this.Weight);
        // Pretect is kept as the raw string, and nothing here parses it further.
        xml.ParseStr("Pretect", ref this.Pretect);
    }
};
