/*
 * Holds one record in public fields and derives values from its two packed strings. NeedGoods is
 * read as 'id,count', and Props as '|'-separated 'name,value' entries. Each accessor splits the
 * strings again on every call. propVal filters attack entries by the current role's occupation,
 * while isAttriPercent counts raw entries, so the same idx can point at different entries in the
 * two methods.
 */
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using System.Security;
using UnityEngine;
using System;

public class TujianXmlData
{
    public int ID;

    public int TypeID;

    public int MonsterType;

    public int TuJianID;

    public int Level;

    public int MonsterID;

    public string Props;

    public string NeedGoods;

    public string Name;

    public bool IsActived;

    /// <summary>
    /// Casts the raw MonsterType integer without a range check.
    /// </summary>
    public TuJianMonsterType monsterType
    {
        get
        {
            return (TuJianMonsterType) MonsterType;
        }
    }

    /// <summary>
    /// 需要道具的ID
    /// </summary>
    public int NeedGoodsID
    {
        // For "1001,5" this returns 1001; a null or empty NeedGoods returns -1.
        get
        {
            if (string.IsNullOrEmpty(NeedGoods))
                return -1;

            var strArr = NeedGoods.Split(',');
            if (strArr == null || strArr.Length == 0 || NeedGoods.Equals(string.Empty))
            {
                return -1;
            }

            return strArr[0].SafeToInt32();
        }
    }

    /// <summary>
    /// 需要的道具数量
    /// </summary>
    public int NeedGoodsNum
    {
        // For "1001,5" this returns 5; with no comma, or a null or empty string, it returns 0.
        get
        {
            if (string.IsNullOrEmpty(NeedGoods))
                return 0;

            var strArr = NeedGoods.Split(',');
            if (strArr == null || strArr.Length == 0 || NeedGoods.Equals(string.Empty))
            {
                return 0;
            }

            if (strArr.Length > 1)
            {
                return strArr[1].SafeToInt32();
            }

            return 0;
        }
    }

    /// <summary>
    /// Collects the values that pass the occupation filter and returns the one at idx, taking the
    /// upper bound of a range. With "attack,10-20|hp,300", a Warrior gets "20" at idx 0 and "300"
    /// at idx 1, and a Magician gets "300" at idx 0.
    /// </summary>
    public string propVal(int idx)
    {
        if (string.IsNullOrEmpty(Props))
        {
            return string.Empty;
        }
        string[] pros = Props.Split('|');
        if (pros == null || pros.Length <= 0)
        {
            return string.Empty;
        }

        List<string> ret = new List<string>();
        Occupation occupation = (Occupation)Global.Data.roleData.Occupation;

        for (int i = 0; i < pros.Length; i++)
        {
            string[] arr = pros[i].Split(',');
            if (arr == null || arr.Length < 2)
            {
                continue;
            }

            // Magic and physical attack entries are kept only for the matching class;
            // every other entry goes to the else branch.
            if (string.Equals(arr[0].ToLower(), "mattack"))
            {
                // For SpellSword, MjsOccupat picks the side: 1 keeps magic attack and 0 keeps
                // physical attack.
                if (occupation == Occupation.Magician || occupation == Occupation.Wizzard
                    || (occupation == Occupation.SpellSword && Global.Data.roleData.MjsOccupat == 1))
                {
                    ret.Add(arr[1]);
                }
            }
            else if (string.Equals(arr[0].ToLower(), "attack"))
            {
                if (occupation == Occupation.Warrior || occupation == Occupation.Archer
                    || (occupation == Occupation.SpellSword && Global.Data.roleData.MjsOccupat == 0))
                {
                    ret.Add(arr[1]);
                }
            }
            else
            {
                ret.Add(arr[1]);
            }
        }

        // An empty list or an idx past the end returns "0".
        if (ret.Count <= 0 || idx >= ret.Count)
        {
            return "0";
        }

        // "10-20" yields "20"; any other shape, such as a plain number, returns its first part.
        var rangeParts = ret[idx].Split('-');
        if (rangeParts.Length == 2)
        {
            return rangeParts[1];
        }

        return rangeParts[0];
    }

    /// <summary>
    /// A 1 in ExtPropIndexPercents, at the slot the entry's name has in ExtPropIndexNames, marks
    /// the value as a percentage.
    /// </summary>
    public bool isAttriPercent(int idx)
    {
        if (string.IsNullOrEmpty(Props))
        {
            return false;
        }
        string[] pros = Props.Split('|');
        if (pros == null || pros.Length <= 0)
        {
            return false;
        }

        var pro = pros[idx].Split(',');
        if (pro == null || pro.Length <= 0)
        {
            return false;
        }

        int propIndex = ExtPropIndexes.ExtPropIndexNames.IndexOf(pro[0].ToLower());
        // An unknown name gives propIndex -1 and throws.
        if (ExtPropIndexes.ExtPropIndexPercents[propIndex] == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 能力提升
    /// </summary>
    /// <returns></returns>
    public List<AttriXmlData> GetPropDatas()
    {
        // Null or empty Props gives an empty list. Empty segments and null results from
        // AttriXmlData.ParseXml are skipped, so the list can hold fewer items than Props has
        // entries.
        var attriVal = new List<AttriXmlData>();
        if (string.IsNullOrEmpty(Props))
            return attriVal;

        var  attriStr = Props.Split('|');
        for (int j = 0, max = attriStr.Length; j < max; j++)
        {
            if(string.IsNullOrEmpty(attriStr[j]))
                continue;

            var data = AttriXmlData.ParseXml(attriStr[j]);
            if(data!=null)
                attriVal.Add(data);
        }

        return attriVal;
    }
}
