using System;
using AldaRix.Common;
using Mellalia.Contract;

/// <summary>
/// 红包配置VO
/// </summary>
public class RedBagVO : TableVO
{
    /// <summary>
    /// 需要的等级
    /// </summary>
    public int NeedLv;

    /// <summary>
    /// 发红包的基础时间
    /// </summary>
    public int Time;

    /// <summary>
    /// 自动雨露的时间
    /// </summary>
    public int DelTime;

    /// <summary>
    /// 最大金额
    /// </summary>
    public int ZuanShiMax;

    /// <summary>
    /// 最小金額
    /// </summary>
    public int ZuanShiMin;

    /// <summary>
    /// 最大人數
    /// </summary>
    public int PlayerMax;

    /// <summary>
    /// 最小人數
    /// </summary>
    public int PlayerMin;

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Keyed by the red-envelope Type attribute.
        xml.ParseInt("Type", ref ID);
        xml.ParseInt("NeedLv", ref NeedLv);
        xml.ParseInt("Time", ref Time);
        xml.ParseInt("DelTime", ref DelTime);
        xml.ParseInt("ZuanShiMax", ref ZuanShiMax);
        xml.ParseInt("ZuanShiMin", ref ZuanShiMin);
        xml.ParseInt("PlayerMax", ref PlayerMax);
        xml.ParseInt("PlayerMin", ref PlayerMin);
    }
}
