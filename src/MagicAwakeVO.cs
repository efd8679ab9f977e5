/*
 * Table rows for the awakening stages of skills, each filled from XML by CopyFrom and held in the
 * shared ConfigVO table. GetMagicAwakeVOLstByID reads that table back: it scans every loaded row
 * and keeps the ones whose SkillID matches. It then orders them by JueXingLv, so callers get one
 * skill's stages in order without needing a separate index.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;

/// <summary>
/// An awakening stage of a skill: its level, costs and the attack and defence it adds.
/// </summary>
public class MagicAwakeVO : TableVO
{
    public int SkillID;
    public int JueXingLv;
    public int IsOpen;
    public int ShenGeLimit;
    public int JueXingCost;
    public int Goods;
    public int GoodsNum;
    public string GoodsStr;
    public int SuccessRate;
    public string FaYinName;
    public string FaYinIcon;
    public string AwakeFaYinIcon;
    public string Description;
    public string TSDescription;
    public int TSAttack;
    public int TSDefence;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("SkillID", ref SkillID);
        xml.ParseInt("JueXingLv", ref JueXingLv);
        xml.ParseInt("IsOpen", ref IsOpen);
        xml.ParseInt("ShenGeLimit", ref ShenGeLimit);
        xml.ParseInt("JueXingCost", ref JueXingCost);
        xml.ParseInt("Goods", ref Goods);
        xml.ParseInt("GoodsNum", ref GoodsNum);
        xml.ParseStr("GoodsStr", ref GoodsStr);
        xml.ParseInt("SuccessRate", ref SuccessRate);
        xml.ParseStr("FaYinName", ref FaYinName);
        xml.ParseStr("FaYinIcon", ref FaYinIcon);
        xml.ParseStr("AwakeFaYinIcon", ref AwakeFaYinIcon);
        xml.ParseStr("Description", ref Description);
        xml.ParseStr("TSDescription", ref TSDescription);
        xml.ParseInt("TSAttack", ref TSAttack);
        xml.ParseInt("TSDefence", ref TSDefence);
    }

    /// <summary>
    /// The awakening stages of the skill, lowest stage first; empty for a skill without any.
    /// </summary>
    public static ListView<MagicAwakeVO> GetMagicAwakeVOLstByID(int skillID)
    {
        // A new list on each call, so callers may add to it or reorder it without changing the
        // table; the rows themselves are the table's shared objects.
        ListView<MagicAwakeVO> list = new ListView<MagicAwakeVO>();
        // A full pass over every skill's rows on each call, so the cost grows with the whole
        // table, not with this skill's stage count.
        foreach (KeyValuePair<int, MagicAwakeVO> item in ConfigVO<MagicAwakeVO>.Instance.GetData())
        {
            if (item.Value.SkillID == skillID)
            {
                list.Add(item.Value);
            }
        }
        // Ascending by stage level: rows with JueXingLv 3, 1 and 2 come back as 1, 2, 3.
        list.Sort((a, b) => a.JueXingLv.CompareTo(b.JueXingLv));
        return list;
    }
}
