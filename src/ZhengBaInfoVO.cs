/*
 * Holds one contest map's settings read from XML and sets the row's ID to its map ID, so a lookup
 * by map goes straight to the ConfigVO table. CopyFrom also splits the Title_id string into two
 * numeric title IDs. The static helpers resolve a map ID, falling back to the current role's map,
 * or scan the rows by type, or return the first row.
 */
using System;
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;

/// <summary>
/// 争霸信息表
/// </summary>
public partial class ZhengBaInfoVO : TableVO
{
    /// <summary>
    /// 地图ID
    /// </summary>
    public int Map_id;

    /// <summary>
    /// 争霸赛类型
    /// </summary>
    public int Types;

    public int Max_people;

    /// <summary>
    /// 初始坐标
    /// </summary>
    public string Borning_coord;

    /// <summary>
    /// 雕像怪物ID
    /// </summary>
    public string Monster_id;

    /// <summary>
    /// 雕像怪物坐标点
    /// </summary>
    public string Monster_coord;

    public string Flag_id;

    /// <summary>
    /// 参与Buf ID
    /// </summary>
    public int Buff_id;

    public int Target_time;

    public int Mount_id;

    public string Title_id;

    public float Reward_per;


    public int TitleIdBaZhu;
    public int TitleIdGuiZu;

    /// <summary>
    /// 构建
    /// </summary>
    public ZhengBaInfoVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("Map_id", ref this.Map_id);
        // Setting ID to Map_id makes the row's ID equal its map code, and GetDataByMapID passes a
        // map code to GetData.
        ID = Map_id;
        // The XML attribute "Type" is stored in the field named Types.
        xml.ParseInt("Type", ref this.Types);
        xml.ParseInt("Max_people", ref this.Max_people);
        xml.ParseStr("Borning_coord", ref this.Borning_coord);
        xml.ParseStr("Monster_id", ref this.Monster_id);
        xml.ParseStr("Monster_coord", ref this.Monster_coord);
        xml.ParseStr("Flag_id", ref this.Flag_id);
        xml.ParseInt("Buff_id", ref this.Buff_id);
        xml.ParseInt("Target_time", ref this.Target_time);
        xml.ParseInt("Mount_id", ref this.Mount_id);
        xml.ParseStr("Title_id", ref this.Title_id);
        // Title_id is split on '|'. For example, "101|102" gives TitleIdBaZhu 101 and TitleIdGuiZu
        // 102, and any pieces after the second are ignored. With fewer than two pieces both fields
        // stay 0, and a non-numeric piece makes int.Parse throw.
        string[] strTitle = Title_id.Split('|');
        if (strTitle != null && strTitle.Length >= 2)
        {
            TitleIdBaZhu = int.Parse(strTitle[0]);
            TitleIdGuiZu = int.Parse(strTitle[1]);
        }
        

        xml.ParseFloat("Reward_per", ref this.Reward_per);
    }

    public static ZhengBaInfoVO GetDataByMapID(int MapID = -1)
    {
        // A MapID of zero or less, including the default -1, is replaced with the current role's
        // map code, so calling with no argument returns the row for the map the player is on.
        MapID = MapID > 0 ? MapID : Global.Data.roleData.MapCode;
        return ConfigVO<ZhengBaInfoVO>.Instance.GetData(MapID);
    }

    public static ZhengBaInfoVO GetDataByMapLevel(int level)
    {
        DictionaryView<int, ZhengBaInfoVO>.Enumerator it = GetEnumrator();
        while (it.MoveNext())
        {
            // Returns the first row in enumeration order whose Types equals level, or null if none
            // does; when several rows share a type, only that first one is returned.
            if (it.Current.Value.Types == level)
            {
                return it.Current.Value;
            }
        }
        return null;
    }

    //获得相应争霸赛地图的争霸活动持续时间
    public static int GetTargetTimeByMapID(int MapID)
    {
        // Through the fallback in GetDataByMapID, a MapID of 0 or less reads the current map's
        // row, and a map with no row yields 0.
        ZhengBaInfoVO info = GetDataByMapID(MapID);
        if (info != null)
        {
            return info.Target_time;
        }
        return 0;
    }
    
    //获得相应争霸赛地图的可参与人数
    public static int GetMaxPeopleByMapID(int MapID)
    {
        // Same lookup as above, returning 0 for a map with no row.
        ZhengBaInfoVO info = GetDataByMapID(MapID);
        if (info != null)
        {
            return info.Max_people;
        }
        return 0;
    }

    public static DictionaryView<int, ZhengBaInfoVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<ZhengBaInfoVO>.Instance.GetData().GetEnumerator();
    }

    //第一个， 测试用
    public static ZhengBaInfoVO GetFirstVO()
    {
        // Returns whichever row the dictionary enumerates first, or null when the table is empty.
        DictionaryView<int, ZhengBaInfoVO>.Enumerator it = GetEnumrator();
        if (it.MoveNext())
        {
            return it.Current.Value;
        }
        return null;
    }
};
