/*
 * Holds one table row read from XML, whose Team string carries comma-separated integer IDs, and
 * offers lookups over the rows that ConfigVO keeps. GetAllZhanYinVo copies every row and
 * GetZhanYinVO fetches one by key. GetChengJiuID also fetches one by key and then splits its Team
 * string into numbers, so it depends on CopyFrom having filled Team on the stored rows.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.Common;

/// <summary>
/// 战银表
/// </summary>
public partial class ZhanYinVO : TableVO
{
    public string Prepose;

    /// <summary>
    /// 战银名称
    /// </summary>
    public string Name;

    /// <summary>
    /// 战银
    /// </summary>
    public string ZhanYin;

    /// <summary>
    /// 属性
    /// </summary>
    public string Team;

    /// <summary>
    /// 战银属性前缀
    /// </summary>
    public string ZhanYinShuXing;


    /// <summary>
    /// 构建
    /// </summary>
    public ZhanYinVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);//ID
        xml.ParseStr("Prepose", ref this.Prepose);//前置称号
        xml.ParseStr("Name", ref this.Name);//称号名称
        xml.ParseStr("ZhanYin", ref this.ZhanYin);//战银
        xml.ParseStr("Team", ref this.Team);//称号套装
        xml.ParseStr("ZhanYinShuXing", ref this.ZhanYinShuXing);//称号前缀颜色
    }

    /// <summary>
    /// 获取战银数据列表
    /// </summary>
    public static ListView<ZhanYinVO> GetAllZhanYinVo()
    {
        ListView<ZhanYinVO> ret = new ListView<ZhanYinVO>();
        DictionaryView<int, ZhanYinVO> datas = ConfigVO<ZhanYinVO>.Instance.GetData();
        DictionaryView<int, ZhanYinVO>.Enumerator it = datas.GetEnumerator();
        while (it.MoveNext())
        {
            ret.Add(it.Current.Value);
        }
        return ret;
    }

    /// <summary>
    /// 根据战银ID 获取对应功勋章套装
    /// </summary>
    public static List<int> GetChengJiuID(int zhanyinID)
    {
        // An ID that is not in the table returns this empty list, not null.
        List<int> titleList = new List<int>();
        DictionaryView<int, ZhanYinVO> datas = ConfigVO<ZhanYinVO>.Instance.GetData();
        if (datas.ContainsKey(zhanyinID))
        {
            ZhanYinVO zhanyinVo = datas[zhanyinID];
            // Team is split on commas and each piece goes through int.Parse, so "3,7" gives [3,
            // 7]. Any piece that is not a plain integer makes int.Parse throw, including the empty
            // piece that "3,,7" or a trailing comma produces.
            string[] str = zhanyinVo.Team.Split(',');
            for (int i = 0; i < str.Length; i++)
            {
                titleList.Add(int.Parse(str[i]));
            }
        }
        return titleList;
    }

    public static ZhanYinVO GetZhanYinVO(int zhanyinID)
    {
        // Returns null when the ID is absent, so callers must check the result; the ContainsKey
        // test keeps the indexer from ever being used with an absent key.
        ZhanYinVO vo = null;
        DictionaryView<int, ZhanYinVO> datas = ConfigVO<ZhanYinVO>.Instance.GetData();
        if (datas.ContainsKey(zhanyinID))
        {
            vo = datas[zhanyinID];
        }
        return vo;
    }
};
