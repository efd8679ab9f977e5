/*
 * Holds one row of the talent table, keyed by talent id, with its level, upgrade costs, limits,
 * tip text and an array of title names. Static helpers look a row up, optionally only when it sits
 * at a given level. They also expose the loaded table's enumerator and row count.
 */
using System;
using Mellalia.Contract;
using AldaRix.Common;

/// <summary>
/// 天赋表
/// </summary>
public class PetAwarkVO : TableVO
{

    /// <summary>
    /// 天赋编号
    /// </summary>
    public int AwarkId;
    /// <summary>
    /// 天赋等级
    /// </summary>
    public int AwarkLevel;
    /// <summary>
    /// 天赋升级消耗 ，物品ID：个数|
    /// </summary>
    public string AwarkExpend;
    /// <summary>
    /// 天赋升级消耗金币数
    /// </summary>
    public int AwarkGold;
    /// <summary>
    /// 等级限制
    /// </summary>
    public int LevelLimit;
    /// <summary>
    /// 升星限制
    /// </summary>
    public int StarLimit;
    /// <summary>
    /// 元神件数限制
    /// </summary>
    public int SumSealNum;
    /// <summary>
    /// 技能升级时相关技能的元神件数限制
    /// </summary>
    public int SkillLevelupSealNum;
    /// <summary>
    /// 技能元神属性显示
    /// </summary>
    public string AwarkTip;
    /// <summary>
    /// 天赋总称号
    /// </summary>
    public string[] SealName;

    public PetAwarkVO() { }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The "AwarkId" column becomes the row ID, so the table holds one row per talent id; the
        // AwarkId field itself is not filled here.
        xml.ParseInt("AwarkId", ref ID);
        xml.ParseInt("AwarkLevel", ref AwarkLevel);
        xml.ParseStr("AwarkExpend", ref AwarkExpend);
        xml.ParseInt("AwarkGold", ref AwarkGold);
        xml.ParseInt("LevelLimit", ref LevelLimit);
        xml.ParseInt("StarLimit", ref StarLimit);
        xml.ParseInt("SumSealNum", ref SumSealNum);
        xml.ParseInt("SkillLevelupSealNum", ref SkillLevelupSealNum);
        xml.ParseStr("AwarkTip", ref AwarkTip);

        string names = string.Empty;
        xml.ParseStr("SealName", ref names);
        // A comma-separated SealName becomes one array entry per name. Otherwise the whole string
        // becomes a one-element array, so if names stays empty, SealName holds one empty string
        // rather than no entries.
        if (names.Contains(","))
        {
            SealName = names.Split(',');
        }
        else
        {
            SealName = new string[] { names };
        }
    }

    public static PetAwarkVO GetDataByID(int id)
    {
        return ConfigVO<PetAwarkVO>.Instance.GetData(id);
    }

    public static PetAwarkVO GetDataByID(int id,int lv)
    {
        // Returns the row only when its AwarkLevel equals lv; a missing row or any other level
        // gives null.
        PetAwarkVO tmp = GetDataByID(id);

        if (tmp == null || tmp.AwarkLevel != lv)
        {
            return null;
        }

        return tmp;
    }

    public static DictionaryView<int, PetAwarkVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<PetAwarkVO>.Instance.GetData().GetEnumerator();
    }

    public static int TotalCount
    {
        get
        {
            return ConfigVO<PetAwarkVO>.Instance.GetData().Count;
        }
    }
}
