/*
 * Holds one slot row read from XML, keyed by team and slot position, with its '|'-separated
 * Position text split into an array.
 */
using System;
using UnityEngine;

/// <summary>
/// 战魂格子
/// </summary>
public class ZhanHunGeZiVO : TableVO
{
    /// <summary>
    /// 战魂队位置Id
    /// </summary>
    public int ZhanHunTeamId;

    /// <summary>
    /// 战魂位置id
    /// </summary>
    public int ZhanHunIndex;

    /// <summary>
    /// 这个格子的开启条件
    /// </summary>
    public int OpenCondition;

    /// <summary>
    /// 参数
    /// </summary>
    public int CanShu;

    /// <summary>
    /// 这个战魂格子可以镶嵌的战魂类别  比如：圣甲类战魂格子？神兽类战魂格子？
    /// </summary>
    public string[] Position;
    
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        this.ZhanHunTeamId   = xml.GetAttributeInt("ZhanHunTeamId", -1);
        this.ZhanHunIndex    = xml.GetAttributeInt("ZhanHunIndex", -1);
        // ID packs team and index together, so team 2 index 5 gives 205, which stays unique only
        // while indexes are below 100. Missing attributes default to -1, giving -101.
        this.ID              = this.ZhanHunTeamId * 100 + this.ZhanHunIndex;
        this.OpenCondition   = xml.GetAttributeInt("OpenCondition", -1);
        this.CanShu          = xml.GetAttributeInt("CanShu", -1);
        string temp = xml.GetAttributeStr("Position");
        this.Position        = temp.Split('|');
    }
}
