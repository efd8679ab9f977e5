/*
 * Holds one row of a team-target table read from XML and builds its display name. CopyFrom fills
 * the fields, and the static helpers search the shared ConfigVO<TeamTargetListVO> table in
 * enumeration order. GetNameStr either fills the map-name slot or picks the level bracket that
 * contains the team leader's level. NameStr and NameWithoutParam are two views of the same Name
 * template.
 */
using AldaRix.GameEngine.Data;
using Mellalia.Xml;

using System;
using System.Security.AccessControl;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Ionic.Zlib;
using AldaRix.GameEngine.Network;
using ProtoBuf;
public class TeamTargetListVO : TableVO
{
    public int type; //任务类型
    public string Name; //个人组队心愿名字
    public int Group; //组ID
    public string Data; //数据
    /// <summary>
    /// Pairs are separated by '|' and the two bounds by ','; GetNameStr only uses pairs that split
    /// into exactly two parts.
    /// </summary>
    public string Level; //里面会有，10,19|20,40这样的数据
    public int Show; //是否显示

    public TeamTargetListVO()
    {
    }

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        // The XML attribute is "Type" even though the field is lower-case type.
        xml.ParseInt("Type", ref type);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("Group", ref Group);
        xml.ParseStr("Data", ref Data);
        xml.ParseStr("Level", ref Level);
        xml.ParseInt("Show", ref Show);
    }

    /// <summary>
    /// 获得最终的名字
    /// </summary>
    public string NameStr
    {
        get { return GetNameStr(false); }
    }

    /// <summary>
    /// For map-name targets, the current map name fills Name's first slot. Otherwise the number of
    /// '{' in Name picks the branch. Example: Name "Boss ({0}-{1})", Level "10,19|20,40" and leader
    /// level 25. Two braces give case 2, the first pair fails, and the second pair matches, so the
    /// slots get the SetLevel texts for 20 and 40.
    /// </summary>
    public string GetNameStr(bool multiLine)
    {
        if (type == (int)TeamWishType.MapName)
            return string.Format(Name, Global.GetCurrentMapName());

        else
        {
            // Splitting on '{' gives one more piece than there are braces, so subtracting 1 counts
            // the format slots.
            var count = Name.Split('{').Length - 1;
            switch (count)
            {
                case 0:
                case 1:
                    return Name;
                case 2:
                    string[] temp = Level.Split('|');
                    var myLevel = TeamUIManager.TeamLeaderLv;

                    // Pairs are tried in order and the first bracket containing the leader's level
                    // wins; if none matches, Name is returned unformatted.
                    for (int i = 0; i < temp.Length; i++)
                    {
                        string[] tempvalue = temp[i].Split(',');
                        if (tempvalue.Length != 2)
                        {
                            continue;
                        }

                        // Both bounds are inclusive, so a level equal to either end matches.
                        if (myLevel >= Global.SafeConvertToInt32(tempvalue[0]) && myLevel <= Global.SafeConvertToInt32(tempvalue[1]))
                        {
                            if (multiLine)
                            {
                                // The multi-line form puts a line break before the level range by
                                // rewriting the literal "({0}-{1})" in the template first.
                                return string.Format(Name.Replace("({0}-{1})", "\n({0}-{1})"), Global.SetLevel(int.Parse(tempvalue[0]), true, false), Global.SetLevel(int.Parse(tempvalue[1]), true, true), true, false);
                            }
                            else
                            {
                                return string.Format(Name, Global.SetLevel(int.Parse(tempvalue[0]), true, false), Global.SetLevel(int.Parse(tempvalue[1]), true, true), true, false);
                            }
                        }
                    }
                    return Name;
                default:
                    return Name;
            }
        }
    }

    /// <summary>
    /// Strips the literal "({0}-{1})" range slot; a Name written with other placeholder text keeps
    /// it.
    /// </summary>
    public string NameWithoutParam
    {
        get
        {
            if (type == (int)TeamWishType.MapName)
                return string.Format(Name, Global.GetCurrentMapName());
            else
                return Name.Replace("({0}-{1})", string.Empty);
        }
    }

    public static TeamTargetListVO GetDataByID(int id)
    {
        return ConfigVO<TeamTargetListVO>.Instance.GetData(id);
    }

    /// <summary>
    /// Returns the first non-null row whose Group equals groupid in dictionary enumeration order,
    /// or null when none does.
    /// </summary>
    public static TeamTargetListVO GetParentDataByGroupID(int groupid)
    {
        var enumerator = GetEnumrator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value != null)
            {
                if (enumerator.Current.Value.Group == groupid)
                {
                    return enumerator.Current.Value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same first-match scan as GetParentDataByGroupID, but compares the task type field.
    /// </summary>
    public static TeamTargetListVO GetDataByType(int type)
    {
        var enumerator = GetEnumrator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value != null)
            {
                if (enumerator.Current.Value.type == type)
                {
                    return enumerator.Current.Value;
                }
            }
        }
        return null;
    }

    public static AldaRix.Common.DictionaryView<int, TeamTargetListVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<TeamTargetListVO>.Instance.GetData().GetEnumerator();
    }

    public static int TotalCount
    {
        get { return ConfigVO<TeamTargetListVO>.Instance.GetData().Count; }
    }
}
