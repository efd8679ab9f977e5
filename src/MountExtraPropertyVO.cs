/*
 * Holds mount collection bonus rows that unlock once the player owns a given number (Num) of
 * mounts that reach a quality or class level (Conditon). The two static lists pick rows of each
 * type from the loaded table. GetCurrentIndex checks those rows in order against counts from
 * EquipManager to find the highest tier reached. The instance methods build the localized unlock
 * condition text and parse the "id,value|id,value" Property string, either into numbers or into
 * one display line per stat. The occupation filter and range-pair skipping match those in
 * MountEquipLevelVO.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Mellalia.Contract;
using AldaRix.Common;
using System.Text;

public class MountExtraPropertyVO : TableVO
{
    /// <summary>
    /// Chooses what Conditon means: a quality grade for Quality rows, a class level for ClassLv
    /// rows.
    /// </summary>
    public MountsExtraType Type;
    public int Conditon;
    public int Num;
    public string Property;
    public int ZhanLi;

    /// <summary>
    /// Builds a new list on each read, holding every Quality row in the order the config dictionary
    /// enumerates them, and empty if the table is not loaded. GetCurrentIndex relies on that order,
    /// because it stops at the first tier that is not met.
    /// </summary>
    public static ListView<MountExtraPropertyVO> QualityList
    {
        get {
            ListView<MountExtraPropertyVO> lists = new ListView<MountExtraPropertyVO>();
            DictionaryView<int, MountExtraPropertyVO> dic = ConfigVO<MountExtraPropertyVO>.Instance.GetData();
            if (dic != null)
            {
                foreach (KeyValuePair<int, MountExtraPropertyVO> kvp in dic)
                {
                    if (kvp.Value.Type == MountsExtraType.Quality)
                    {
                        lists.Add(kvp.Value);
                    }
                }
            }
            return lists;
        }
    }

    public static ListView<MountExtraPropertyVO> ClassLvList
    {
        get
        {
            ListView<MountExtraPropertyVO> lists = new ListView<MountExtraPropertyVO>();
            DictionaryView<int, MountExtraPropertyVO> dic = ConfigVO<MountExtraPropertyVO>.Instance.GetData();
            if (dic != null)
            {
                foreach (KeyValuePair<int, MountExtraPropertyVO> kvp in dic)
                {
                    if (kvp.Value.Type == MountsExtraType.ClassLv)
                    {
                        lists.Add(kvp.Value);
                    }
                }
            }
            return lists;
        }
    }


    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        int type = 0;
        xml.ParseInt("Type", ref type);
        // The integer is cast without a range check, so an unknown number gives a Type that
        // matches neither list nor either case of GetCondtionText.
        Type = (MountsExtraType)type;
        xml.ParseInt("Conditon", ref Conditon);
        xml.ParseInt("Num", ref Num);
        xml.ParseStr("Property", ref Property);
        xml.ParseInt("ZhanLi", ref ZhanLi);
    }

    /// <summary>
    /// Quality rows fill the format with Num and the quality name of Conditon; ClassLv rows fill it
    /// with Num and the raw Conditon. Any other type returns an empty string.
    /// </summary>
    public string GetCondtionText()
    {
        string conditionText = string.Empty;
        switch (Type)
        {
            case MountsExtraType.Quality:
                conditionText = string.Format(Localization.Get("STR_PEIDAIJIANSEZUOQI2367"), Num, GetQuality(Conditon));
                break;
            case MountsExtraType.ClassLv:
                conditionText = string.Format(Localization.Get("STR_PEIDAIJIANJIEZUOQI2368"), Num, Conditon);
                break;
        }

        return conditionText;
    }

    /// <summary>
    /// Maps grades 0 to 5 to their localized names and returns an empty string for any other value.
    /// </summary>
    private string GetQuality(int quality)
    {
        string qualityName = string.Empty;
        switch (quality)
        {
            case 0:
                qualityName = Localization.Get("STR_BAI958");
                break;
            case 1:
                qualityName = Localization.Get("STR_LV959");
                break;
            case 2:
                qualityName = Localization.Get("STR_LAN960");
                break;
            case 3:
                qualityName = Localization.Get("STR_ZI961");
                break;
            case 4:
                qualityName = Localization.Get("STR_CHENG962");
                break;
            case 5:
                qualityName = Localization.Get("STR_HONG2369");
                break;
        }
        return qualityName;
    }

    /// <summary>
    /// Same splitting rules as MountEquipLevelVO.ParseProperty: at least one '|' is needed, entries
    /// without a comma are dropped, and the last duplicate wins.
    /// </summary>
    public Dictionary<int, int> ParseProperty()
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if (!string.IsNullOrEmpty(Property) && Property.Contains("|"))
        {
            string[] strArr = Property.Split('|');

            for (int i = 0; i < strArr.Length; i++)
            {
                if (strArr[i] != null && strArr[i].Contains(","))
                {
                    string[] str = strArr[i].Split(',');
                    int id = 0;
                    int _value = 0;
                    int.TryParse(str[0], out id);
                    // Values are parsed as int, so a fractional value such as "0.05" fails and is
                    // stored as 0.
                    int.TryParse(str[1], out _value);
                    if (dic.ContainsKey(id))
                    {
                        dic[id] = _value;
                    }
                    else
                    {
                        dic.Add(id, _value);
                    }
                }
            }
        }
        return dic;
    }

    /// <summary>
    /// Returns one display string per stat id, such as name, "+" and value. Unlike ParseProperty,
    /// it also handles a string with a single entry and no '|'.
    /// </summary>
    public Dictionary<int, string> GetProperty()
    {
        Dictionary<int, string> dic = new Dictionary<int, string>();
        // Without role data the occupation stays 0, so the filter below hides ids 9 and 10.
        int ocp = 0;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            ocp = Global.Data.roleData.Occupation;
        }
        string statText = string.Empty;
        if (!string.IsNullOrEmpty(Property))
        {
            string[] strArr = Property.Split('|');
            // Marks that the previous range stat had its id+1 partner right after it, so the next
            // range entry (the partner) is dropped.
            bool hasAdd = false;
            for (int i = 0; i < strArr.Length; i++)
            {
                if (strArr[i] != null && strArr[i].Contains(","))
                {
                    string[] str = strArr[i].Split(',');
                    int id = 0;
                    double _value = 0;
                    int.TryParse(str[0], out id);
                    double.TryParse(str[1], out _value);
                    RoleTipVO roleTip = ConfigVO<RoleTipVO>.Instance.GetData(id);
                    if (roleTip != null)
                    {
                        string atrName = RoleTipVO.GetNameByID(id, true);
                        if (id >= 3 && id <= 10)
                        {
                            if (hasAdd)
                            {
                                hasAdd = false;
                                continue;
                            }

                            // Uses the same occupation rule as the level table, but only for ids 3
                            // to 10; ids 95 and 96 get no special treatment here.
                            if (ocp == 0 || ocp == 2 || (ocp == 4 && Global.Data.roleData.MjsOccupat == 0))
                            {
                                if ((id >= 9 && id <= 10))
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if ((id >= 7 && id <= 8))
                                {
                                    continue;
                                }
                            }
                            // Checks whether the next entry in the string is id+1, so the pair's
                            // second half is skipped instead of shown as its own row.
                            int nextId = 0;
                            if (i + 1 < strArr.Length && strArr[i + 1] != null && int.TryParse(strArr[i + 1].Split(',')[0], out nextId) && nextId == id + 1)
                            {
                                // Both branches use the raw text str[1], so the value keeps its
                                // config spelling. The partner's value is not added to the line;
                                // its entry is only skipped.
                                statText = TMTools.GetString(atrName, "+", str[1]);
                                hasAdd = true;
                            }
                            else
                            {
                                statText = TMTools.GetString(atrName, "+", str[1]);
                            }

                            if (dic.ContainsKey(id))
                            {
                                dic[id] = statText;
                            }
                            else
                            {
                                dic.Add(id, statText);
                            }
                            continue;
                        }
                        if (roleTip.Type == 0)
                        {
                            // A Type 0 value of 0.05 is shown as name, "+", 5 and "%".
                            statText = TMTools.GetString(atrName, "+", _value * 100, "%");

                            if (dic.ContainsKey(id))
                            {
                                dic[id] = statText;
                            }
                            else
                            {
                                dic.Add(id, statText);
                            }
                        }
                        else
                        {
                            // Other types are truncated toward zero, so "12.7" shows 12.
                            statText = TMTools.GetString(atrName, "+", (int)_value);

                            if (dic.ContainsKey(id))
                            {
                                dic[id] = statText;
                            }
                            else
                            {
                                dic.Add(id, statText);
                            }
                        }
                    }
                }
            }
        }
        return dic;
    }

    /// <summary>
    /// Returns the index of the last tier in an unbroken run of met tiers from the start, or -1 if
    /// the list is empty or its first tier is not met. For example, with owned counts meeting Num
    /// for tiers 0 and 1 but not 2, the result is 1, and tier 3 is never checked.
    /// </summary>
    public static int GetCurrentIndex(ListView<MountExtraPropertyVO> list)
    {
        int index = -1;
        for (int i = 0; i < list.Count; i++)
        {
            MountExtraPropertyVO _vo = list[i];
            int mountCount = 0;
            if (_vo.Type == MountsExtraType.Quality)
            {
                // Quality rows count mounts by quality grade; every other type is counted by class
                // level.
                mountCount = EquipManager.GetMountQualityNum(_vo.Conditon);
            }
            else
            {
                mountCount = EquipManager.GetMountQualityClassLv(_vo.Conditon);
            }
            if (mountCount >= _vo.Num)
            {
                index = i;
            }
            else
            {
                break;
            }
        }
        return index;
    }
}
