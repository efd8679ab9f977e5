/*
 * Holds one angel temple award row, with the rank bounds kept as text alongside the reward goods,
 * ShengWang and Gold values. CopyFrom lets TableVO's CopyFrom read the shared part first, then
 * reads its own attributes. The static helpers look rows up in the shared ConfigVO table.
 */
using System;
using Mellalia.Xml;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

public class AngelTempleAwardVO : TableVO
{
    /// <summary>
    /// 最小排名
    /// </summary>
    public String MinPaiMing;
    /// <summary>
    /// 最大排名
    /// </summary>
    public String MaxPaiMing;
    /// <summary>
    /// 活动奖励
    /// </summary>
    public String Goods;
    /// <summary>
    /// 声望
    /// </summary>
    public int ShengWang;
    /// <summary>
    /// 绑定魔晶
    /// </summary>
    public int Gold;

    public AngelTempleAwardVO()
    { }

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("MinPaiMing", ref MinPaiMing);
        xml.ParseStr("MaxPaiMing", ref MaxPaiMing);
        xml.ParseStr("Goods", ref Goods);
        xml.ParseInt("ShengWang", ref ShengWang);
        xml.ParseInt("Gold", ref Gold);
    }

    /// <summary>
    /// Looks the row up by ID in the ConfigVO&lt;AngelTempleAwardVO&gt; table.
    /// </summary>
    public static AngelTempleAwardVO GetDataByID(int id)
    {
        return ConfigVO<AngelTempleAwardVO>.Instance.GetData(id);
    }

    /// <summary>
    /// Enumerates every loaded row as ID/row pairs.
    /// </summary>
    public static DictionaryView<int, AngelTempleAwardVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<AngelTempleAwardVO>.Instance.GetData().GetEnumerator();
    }
}
