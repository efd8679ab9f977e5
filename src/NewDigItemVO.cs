/*
 * Holds one entry of a dig table, built by NewDigVO from each child element. It stores goods, a
 * count, drop ids, and min/max bounds for money, bound YuanBao and exp, all as raw strings. It
 * also keeps a StartValues/EndValues result interval.
 */
using Mellalia.Xml;

public class NewDigItemVO : TableVO
{
    public string GoodsID;

    /// <summary>
    /// 数量
    /// </summary>
    public int Num;
    /// <summary>
    /// 强化装备掉落ID
    /// </summary>
    public int QiangHuaFallID;
    /// <summary>
    /// 宝石掉落ID
    /// </summary>
    public int ZhuiJiaFallID;
    /// <summary>
    /// 幸运掉落概率 (幸运掉落概率|幸运掉落ID)
    /// </summary>
    public string LckyProbability;
    /// <summary>
    /// 卓越掉落ID
    /// </summary>
    public string ZhuoYueFallID;
    /// <summary>
    /// Money
    /// </summary>
    public string MinMoney;
    /// <summary>
    /// Min and max are kept as unparsed strings, so any numeric range check has to convert them
    /// first.
    /// </summary>
    public string MaxMoney;
    /// <summary>
    /// BindYB
    /// </summary>
    public string MinBindYuanBao;
    public string MaxBindYuanBao;
    /// <summary>
    /// Exp
    /// </summary>
    public string MinExp;
    public string MaxExp;
    /// <summary>
    ///  结果区间
    /// </summary>
    public int StartValues;
    public int EndValues;

    public override void CopyFrom(XElement xml)
    {
        // ID is not parsed in this method, so the key NewDigVO files this item under comes from
        // base.CopyFrom.
        base.CopyFrom(xml);

        xml.ParseStr("GoodsID", ref GoodsID);
        xml.ParseInt("Num", ref Num);
        xml.ParseInt("QiangHuaFallID", ref QiangHuaFallID);
        xml.ParseInt("ZhuiJiaFallID", ref ZhuiJiaFallID);
        // The probability and the drop ID are kept together in one string here and are not split
        // on '|'.
        xml.ParseStr("LckyProbability", ref LckyProbability);
        xml.ParseStr("ZhuoYueFallID", ref ZhuoYueFallID);
        xml.ParseStr("MinMoney", ref MinMoney);
        xml.ParseStr("MaxMoney", ref MaxMoney);

        xml.ParseStr("MinBindYuanBao", ref MinBindYuanBao);
        xml.ParseStr("MaxBindYuanBao", ref MaxBindYuanBao);

        xml.ParseStr("MinExp", ref MinExp);
        xml.ParseStr("MaxExp", ref MaxExp);
        xml.ParseInt("StartValues", ref StartValues);
        xml.ParseInt("EndValues", ref EndValues);
    }
}
