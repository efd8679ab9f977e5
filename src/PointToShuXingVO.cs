/*
 * Defines one occupation's attribute-point table row. CopyFrom reads four attribute strings and
 * turns each into a float dictionary. It also parses Weight into four parallel int arrays with one
 * slot per '|' segment. The liliang, zhili, minjie and tili accessors read those arrays at a
 * requested index, returning 0 when no weights were loaded.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using Mellalia.Contract;
using ProtoBuf;
/// <summary>
/// 加点增加属性配置VO
/// </summary>
public class PointToShuXingVO : TableVO
{
    /// <summary>
    /// 力量
    /// </summary>
    public string Strength;

    /// <summary>
    /// 智力
    /// </summary>
    public string Intelligence;
    /// <summary>
    /// 敏捷
    /// </summary>
    public string Agile;
    /// <summary>
    /// 体力
    /// </summary>
    public string Vigor;

    /// <summary>
    /// 加点权重
    /// </summary>
    public string Weight;

    /// <summary>
    /// liliangs, zhilis, minjies and tilis share one index. Slot i holds the four comma-separated
    /// numbers of segment i of Weight.
    /// </summary>
    public int[] liliangs;

    public int[] zhilis;

    public int[] minjies;

    public int[] tilis;

    /// <summary>
    /// Built from the matching attribute string using '|' and ',' as separators.
    /// </summary>
    public Dictionary<string, float> strengthDir;
    public Dictionary<string, float> IntelligencehDir;
    public Dictionary<string, float> AgileDir;
    public Dictionary<string, float> VigorDir;

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The row key comes from the Occupation attribute, not ID.
        xml.ParseInt("Occupation", ref ID);
        xml.ParseStr("Strength", ref  Strength);
        xml.ParseStr("Intelligence", ref  Intelligence);
        xml.ParseStr("Agile", ref  Agile);
        xml.ParseStr("Vigor", ref  Vigor);
        xml.ParseStr("Weight", ref  Weight);

        strengthDir = UIHelper.GetSplitDicStr(Strength, '|', ',');
        IntelligencehDir = UIHelper.GetSplitDicStr(Intelligence, '|', ',');
        AgileDir = UIHelper.GetSplitDicStr(Agile, '|', ',');
        VigorDir = UIHelper.GetSplitDicStr(Vigor, '|', ',');

        // Example: "10,20,30,40|5,5,5,5" gives liliangs [10,5], zhilis [20,5], minjies [30,5] and
        // tilis [40,5]. When Weight is empty, the arrays stay null and every accessor returns 0.
        if (!string.IsNullOrEmpty(Weight))
        {
            string[] items = Weight.Split('|');
            if (null != items)
            {
                liliangs = new int[items.Length];
                zhilis = new int[items.Length];
                minjies = new int[items.Length];
                tilis = new int[items.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    string item = items[i];
                    string[] aaa = item.Split(',');
                    // A segment without exactly four parts leaves zeros in that slot. A
                    // non-numeric part makes int.Parse throw.
                    if (null != aaa && aaa.Length == 4)
                    {
                        liliangs[i] = int.Parse(aaa[0]);
                        zhilis[i] = int.Parse(aaa[1]);
                        minjies[i] = int.Parse(aaa[2]);
                        tilis[i] = int.Parse(aaa[3]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// An index past the end is clamped to the last slot. With two slots, liliang(5) returns
    /// liliangs[1].
    /// </summary>
    public int liliang(int arrayIndex = 0)
    {
        if (null == liliangs || liliangs.Length == 0)
        {
            return 0;
        }
        arrayIndex = arrayIndex < liliangs.Length ? arrayIndex : liliangs.Length - 1;
        return liliangs[arrayIndex];
    }

    public int zhili(int arrayIndex = 0)
    {
        if (null == zhilis || zhilis.Length == 0)
        {
            return 0;
        }
        // The index is clamped against liliangs.Length. minjie and tili below use the same bound.
        arrayIndex = arrayIndex < liliangs.Length ? arrayIndex : liliangs.Length - 1;
        return zhilis[arrayIndex];
    }

    public int minjie(int arrayIndex = 0)
    {
        if (null == minjies || minjies.Length == 0)
        {
            return 0;
        }
        arrayIndex = arrayIndex < liliangs.Length ? arrayIndex : liliangs.Length - 1;
        return minjies[arrayIndex];
    }

    public int tili(int arrayIndex = 0)
    {
        if (null == tilis || tilis.Length == 0)
        {
            return 0;
        }
        arrayIndex = arrayIndex < liliangs.Length ? arrayIndex : liliangs.Length - 1;
        return tilis[arrayIndex];
    }
}
