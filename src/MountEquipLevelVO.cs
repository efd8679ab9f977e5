/*
 * Reads one mount-equipment level row from XML and turns its stat string into display data
 * comparing that level with the next one. CopyFrom fills the fields and bumps a shared static
 * counter for each row read. ParseProperty splits the "id,value|id,value" stat string into a map.
 * GetProperty looks up the rows for a level and the level after it, parses both, and builds one
 * MountAttributeData per stat id that has a RoleTipVO entry. It filters paired range stats by the
 * player's occupation and formats them as "low-high", percentages or plain numbers.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Mellalia.Contract;
using AldaRix.Common;
using System.Text;

public class MountEquipLevelVO : TableVO
{
    /// <summary>
    /// Shared by every instance and only ever incremented, once per CopyFrom call, so it equals the
    /// number of rows parsed since the type was loaded.
    /// </summary>
    public static int maxLevel;

    public int Exp;
    public string Property;
    public int ZhanLi;

    public override void CopyFrom(XElement xml)
    {
        // The row's Level goes into ID, so ConfigVO lookups by level, as in GetProperty, find this
        // row.
        xml.ParseInt("Level", ref ID);
        xml.ParseInt("Exp", ref Exp);
        xml.ParseStr("Property", ref Property);
        xml.ParseInt("ZhanLi", ref ZhanLi);

        maxLevel++;
    }

    public Dictionary<int, double> ParseProperty()
    {
        Dictionary<int, double> dic = new Dictionary<int, double>();
        // A string without any '|' yields an empty map, even when it holds one valid "id,value"
        // pair.
        if (!string.IsNullOrEmpty(Property) && Property.Contains("|"))
        {
            string[] strArr = Property.Split('|');

            for (int i = 0; i < strArr.Length; i++)
            {
                if (strArr[i] != null && strArr[i].Contains(","))
                {
                    string[] str = strArr[i].Split(',');
                    int id = 0;
                    double _value = 0;
                    // A part that fails to parse becomes 0, and a part with only a comma, such as
                    // "," gives {0: 0}.
                    int.TryParse(str[0], out id);
                    double.TryParse(str[1], out _value);
                    // A duplicate id keeps the last value, e.g. "5,1|5,2" gives {5: 2}.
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
    /// Returns an empty view when the level row is missing or no role data is loaded; a missing
    /// next row (the top level) leaves newAttr and nextAttr null.
    /// </summary>
    public static DictionaryView<int, MountAttributeData> GetProperty(int level)
    {
        DictionaryView<int, MountAttributeData> dic = new DictionaryView<int, MountAttributeData>();
        MountEquipLevelVO vo = ConfigVO<MountEquipLevelVO>.Instance.GetData(level);
        MountEquipLevelVO nextVo = ConfigVO<MountEquipLevelVO>.Instance.GetData(level + 1);
        if (vo != null)
        {
            Dictionary<int, double> map = vo.ParseProperty();
            Dictionary<int, double> nextMap = null;
            if (nextVo != null)
            {
                nextMap = nextVo.ParseProperty();
            }
            RoleTipVO roleTip = null;
            if (Global.Data != null && Global.Data.roleData != null)
            {
                int ocp = Global.Data.roleData.Occupation;
                // Set after a range stat absorbs its id+1 partner, so that partner's own key is
                // skipped next; this depends on the map's keys coming back in the order they were
                // added.
                bool hasAdd = false;
                foreach (int id in map.Keys)
                {
                    MountAttributeData mountData = new MountAttributeData();
                    roleTip = ConfigVO<RoleTipVO>.Instance.GetData(id);
                    if (roleTip != null)
                    {
                        mountData.id = id;
                        mountData.name = RoleTipVO.GetNameByID(id, true);
                        // Ids 3 to 10, 95 to 96 and 98 to 99 take this branch and never reach the
                        // RoleTipVO.Type formatting below.
                        if (id >= 3 && id <= 10 || id >= 95 && id <= 96 || id >= 98 && id <= 99)
                        {
                            if (hasAdd && id >= 3 && id <= 10)
                            {
                                hasAdd = false;
                                continue;
                            }

                            // Occupation 0 or 2, or 4 with MjsOccupat 0, hides ids 9, 10 and 96;
                            // every other occupation hides 7, 8 and 95.
                            if (ocp == 0 || ocp == 2 || (ocp == 4 && Global.Data.roleData.MjsOccupat == 0))
                            {
                                if ((id >= 9 && id <= 10) || id == 96)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if ((id >= 7 && id <= 8) || id == 95)
                                {
                                    continue;
                                }
                            }
                            // Within 3 to 10, id and id+1 form one low-high pair, e.g. map {3:
                            // 100, 4: 150} gives oldAttr built from 100, "-" and 150, under key 3
                            // only.
                            if (map.ContainsKey(id + 1) && id >= 3 && id <= 10)
                            {
                                mountData.oldAttr = TMTools.GetString(map[id], "-", map[id + 1]);
                                hasAdd = true;
                            }
                            else
                            {
                                mountData.oldAttr = TMTools.GetString(map[id]);
                            }

                            mountData.nextAttr = null;
                            mountData.newAttr = null;
                            if (nextVo != null)
                            {
                                if (id >= 3 && id <= 10)
                                {
                                    // Both halves must exist and rise strictly. With next {3: 120,
                                    // 4: 170}, newAttr is built from 120 and 170, and nextAttr
                                    // from the differences 20 and 20. If either half rises by 0 or
                                    // less, both stay null.
                                    if (nextMap != null && nextMap.ContainsKey(id) && nextMap.ContainsKey(id + 1) && map.ContainsKey(id + 1)
                                        && nextMap[id] > map[id] && nextMap[id + 1] > map[id + 1])
                                    {
                                        mountData.newAttr = TMTools.GetString(nextMap[id], "-", nextMap[id + 1]);
                                        mountData.nextAttr = TMTools.GetString(nextMap[id] - map[id], "-", nextMap[id+1] - map[id+1]);
                                    }
                                }
                                else
                                {
                                    // Ids 95, 96, 98 and 99 show the next value and the difference
                                    // without checking that it rose.
                                    mountData.newAttr = TMTools.GetString(nextMap[id]);
                                    mountData.nextAttr = TMTools.GetString(nextMap[id] - map[id]);
                                }
                            }

                            if (dic.ContainsKey(id))
                            {
                                dic[id] = mountData;
                            }
                            else
                            {
                                dic.Add(id, mountData);
                            }
                            continue;
                        }
                        // Type 0 stats get the percent format below; all other types print the raw
                        // double.
                        if (roleTip.Type == 0)
                        {
                            // Type 0 stats are stored as fractions and shown as percent, e.g. 0.05
                            // shows "5%".
                            mountData.oldAttr = TMTools.GetString(map[id] * 100, "%");
                            mountData.nextAttr = null;
                            mountData.newAttr = null;
                            if (nextVo != null && nextMap != null)
                            {
                                // new and next texts appear only when the next level's value is
                                // strictly greater; an equal value leaves them null.
                                if (nextMap[id] > map[id])
                                {
                                    mountData.newAttr = TMTools.GetString(nextMap[id] * 100, "%");
                                    mountData.nextAttr = TMTools.GetString((nextMap[id] - map[id]) * 100, "%");
                                }
                            }
                        }
                        else
                        {
                            mountData.oldAttr = map[id].ToString();
                            mountData.nextAttr = null;
                            mountData.newAttr = null;
                            if (nextVo != null && nextMap != null)
                            {
                                if (nextMap[id] > map[id])
                                {
                                    mountData.newAttr = nextMap[id].ToString();
                                    mountData.nextAttr = (nextMap[id] - map[id]).ToString();
                                }
                            }
                        }
                        if (dic.ContainsKey(id))
                        {
                            dic[id] = mountData;
                        }
                        else
                        {
                            dic.Add(id, mountData);
                        }
                    }
                }
            }
        }

        return dic;
    }
}
