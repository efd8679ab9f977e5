/*
 * Reads one reward row from XML and gathers all its reward strings into listAllGoods: first the
 * five currency-like columns, then each '|'-separated piece of Good_reward. Rows can be fetched by
 * ID or enumerated from the table that ConfigVO keeps.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.Common;

/// <summary>
/// 争霸奖励表
/// </summary>
public partial class ZhengBaRewardVO : TableVO
{
    /// <summary>
    /// 所属争霸活动类型
    /// </summary>
    public int Type;

    /// <summary>
    /// 奖励等级
    /// </summary>
    public int Level;

    /// <summary>
    /// 0是个人，1是组队
    /// </summary>
    public int Person_or_team;

    public string Bind_money;

    public string Gold_coin;

    public string Contribution;

    public string Prestige;

    /// <summary>
    /// 战盟自己活动进度的资金奖励
    /// </summary>
    public string Team_money;

    /// <summary>
    /// 奖励道具
    /// </summary>
    public string Good_reward;

    public string reward_name;

    /// <summary>
    /// Only CopyFrom fills this list and nothing clears it, so a second CopyFrom call on the same
    /// instance appends every entry again.
    /// </summary>
    public List<string> listAllGoods = new List<string>();

    /// <summary>
    /// 构建
    /// </summary>
    public ZhengBaRewardVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Type", ref this.Type);
        xml.ParseInt("Level", ref this.Level);
        xml.ParseInt("Person_or_team", ref this.Person_or_team);
        xml.ParseStr("Bind_money", ref this.Bind_money);
        xml.ParseStr("Gold_coin", ref this.Gold_coin);
        xml.ParseStr("Contribution", ref this.Contribution);
        xml.ParseStr("Prestige", ref this.Prestige);
        xml.ParseStr("Team_money", ref this.Team_money);
        xml.ParseStr("Good_reward", ref this.Good_reward);
        xml.ParseStr("reward_name", ref this.reward_name);
        // These five columns are added even when they are null or empty. On a fresh instance they
        // therefore sit at indexes 0 to 4 in this order, and the goods pieces start at index 5;
        // for example, a Good_reward of "a|b" gives seven entries.
        listAllGoods.Add(Bind_money);
        listAllGoods.Add(Gold_coin);
        listAllGoods.Add(Contribution);
        listAllGoods.Add(Prestige);
        listAllGoods.Add(Team_money);
        // An empty or null Good_reward adds nothing further. A value with no '|' still splits into
        // one piece and is added as a single entry.
        if (!string.IsNullOrEmpty(Good_reward))
        {
            string[] strAllGoods = Good_reward.Split('|');
            if (strAllGoods != null && strAllGoods.Length > 0)
            {
                for (int i = 0; i < strAllGoods.Length; i++)
                {
                    listAllGoods.Add(strAllGoods[i]);
                }
            }
        }
    }

    public static ZhengBaRewardVO GetDataByID(int id)
    {
        return ConfigVO<ZhengBaRewardVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, ZhengBaRewardVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<ZhengBaRewardVO>.Instance.GetData().GetEnumerator();
    }
};
