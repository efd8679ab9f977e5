/*
 * Defines one row of the pet evolution table. CopyFrom fills the row from XML attributes. The stat
 * properties read numbers out of the packed Property string through GetPropertyByName. The static
 * lookup scans every loaded row for a matching evolution level and aptitude value.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using Mellalia.Contract;
using ProtoBuf;

/// <summary>
/// 宠物进化表配置VO
/// </summary>
public class PetTuPoVO : TableVO
{
    /// <summary>
    /// 进化等级
    /// </summary>
    public int TuPoLevel;
    /// <summary>
    /// 进化前部分名称
    /// </summary>
    public string NamePrefix;
    /// <summary>
    /// 包含该等级之前进化等级的最大宠物等级
    /// </summary>
    public int MaxLevel;
    /// <summary>
    /// 进化消耗物品配置
    /// </summary>
    public string TuPoGoodsCost;
    /// <summary>
    /// 进化消耗金币配置
    /// </summary>
    public int TuPoJinBiCost;
    /// <summary>
    /// 属性数值配置
    /// </summary>
    public string Property;
    /// <summary>
    /// 精灵资质达到该值时需更新品质
    /// </summary>
    public int JingLingZiZhi;
    /// <summary>
    /// 进化后需刷新宠物的属性配置加到宠物上
    /// </summary>
    public int AptitudeUp;

    /// <summary>
    /// Lower attack bound: the first number of the Attack entry in Property. It is 0 when Property
    /// is exactly "0", and -1 when the entry is absent or carries no number.
    /// </summary>
    public int minAttack
    {
        get
        {
            if (Property.Equals("0")) return 0;

            List<int> list = GetPropertyByName("Attack");

            if (list.Count > 0) return list[0];
            return -1;
        }
    }

    /// <summary>
    /// Upper attack bound: the second number of the Attack entry. A single-value entry such as
    /// "Attack,10" yields -1 here.
    /// </summary>
    public int maxAttack
    {
        get
        {
            if (Property.Equals("0")) return 0;

            List<int> list = GetPropertyByName("Attack");

            if (list.Count > 1) return list[1];
            return -1;
        }
    }

    /// <summary>
    /// These getters work like minAttack and maxAttack. Each min getter takes the first number of
    /// its entry and each max getter takes the second. This one and maxMAttack use Mattack, the
    /// next two use Defense, and the two after that use Mdefense.
    /// </summary>
    public int minMAttack
    {
        get
        {
            if (Property.Equals("0")) return 0;

            List<int> list = GetPropertyByName("Mattack");

            if (list.Count > 0) return list[0];
            return -1;
        }
    }

    public int maxMAttack
    {
        get
        {
            if (Property.Equals("0")) return 0;

            List<int> list = GetPropertyByName("Mattack");

            if (list.Count > 1) return list[1];
            return -1;
        }
    }

    public int minDefense
    {
        get
        {
            if (Property.Equals("0")) return 0;

            List<int> list = GetPropertyByName("Defense");

            if (list.Count > 0) return list[0];
            return -1;
        }
    }

    public int maxDefense
    {
        get
        {
            if (Property.Equals("0")) return 0;

            List<int> list = GetPropertyByName("Defense");

            if (list.Count > 1) return list[1];
            return -1;
        }
    }

    public int minMDefense
    {
        get
        {
            if (Property.Equals("0")) return 0;

            List<int> list = GetPropertyByName("Mdefense");

            if (list.Count > 0) return list[0];
            return -1;
        }
    }

    public int maxMDefense
    {
        get
        {
            if (Property.Equals("0")) return 0;

            List<int> list = GetPropertyByName("Mdefense");

            if (list.Count > 1) return list[1];
            return -1;
        }
    }

    /// <summary>
    /// Only the first number of MaxLifeV is read, so a range there contributes just its lower
    /// bound.
    /// </summary>
    public int maxLife
    {
        get
        {
            if (Property.Equals("0")) return 0;

            List<int> list = GetPropertyByName("MaxLifeV");

            if (list.Count > 0) return list[0];
            return -1;
        }
    }

    /// <summary>
    /// Property is a '|'-separated list of "Name,value" or "Name,min-max" entries. For
    /// "Attack,10-20|Defense,5", asking for "Attack" returns [10, 20], "Defense" returns [5] and
    /// "Mattack" returns an empty list. Only the first entry whose name matches exactly is used.
    /// </summary>
    public List<int> GetPropertyByName(string name)
    {
        List<int> valueList = new List<int>();
        string[] ss = Property.Split('|');
        if (ss.Length > 0)
        {
            for (int i = 0; i < ss.Length; i++)
            {
                string[] s = ss[i].Split(',');
                if (s[0].Equals(name))
                {
                    // Splitting "10-20" on '-' gives "10" and "20". Empty pieces are skipped
                    // rather than parsed, and a piece that is not an integer makes int.Parse
                    // throw.
                    string[] vs = s[1].ToString().Split('-');
                    if (!string.IsNullOrEmpty(vs[0])) valueList.Add(int.Parse(vs[0]));
                    if (vs.Length > 1 && !string.IsNullOrEmpty(vs[1])) valueList.Add(int.Parse(vs[1]));
                    return valueList;
                }
            }
        }
        return valueList;
    }

    /// <summary>
    /// Each named attribute is parsed into the field of the same name. Property must be filled here
    /// before any stat getter runs.
    /// </summary>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("TuPoLevel", ref TuPoLevel);
        xml.ParseStr("NamePrefix", ref NamePrefix);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseStr("TuPoGoodsCost", ref TuPoGoodsCost);
        xml.ParseInt("TuPoJinBiCost", ref TuPoJinBiCost);
        xml.ParseStr("Property", ref Property);
        xml.ParseInt("JingLingZiZhi", ref JingLingZiZhi);
        xml.ParseInt("AptitudeUp", ref AptitudeUp);
    }

    /// <summary>
    /// Linear scan over every loaded row. It returns the first row, in dictionary enumeration
    /// order, whose TuPoLevel equals level and whose JingLingZiZhi equals quality. It returns null
    /// when none match.
    /// </summary>
    public static PetTuPoVO GetVOByTuPoLevelAndPinzhi(int level, int quality)
    {
        var it = ConfigVO<PetTuPoVO>.Instance.GetData().GetEnumerator();
        while (it.MoveNext())
        {
            var kv = it.Current;
            if (kv.Value.TuPoLevel == level && kv.Value.JingLingZiZhi == quality)
            {
                return kv.Value;
            }
        }
        return null;
    }
}
