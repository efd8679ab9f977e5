/*
 * Holds one mount-dungeon boss row parsed from XML and can list every loaded row.
 */
using System.Collections.Generic;
using UnityEngine;
using Mellalia.Contract;
using AldaRix.Common;


/// <summary>
/// 坐骑副本怪物表
/// </summary>

public class MuBossVO : TableVO
{
    //掉落包裹1
    public string GoodsOne;

    //掉落包裹2
    public string GoodsTwo;

    //最低怪物值
    public int MinBoss;

    //出现的角色
    public string Roles;
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseStr("GoodsOne", ref this.GoodsOne);
        xml.ParseStr("GoodsTwo", ref this.GoodsTwo);
        xml.ParseInt("MinBoss", ref this.MinBoss);
        xml.ParseStr("Roles", ref this.Roles);
    }

    //获取所有boss信息
    public static ListView<MuBossVO> GetAllData()
    {
        // Copies every row into a new list in the order the ConfigVO dictionary enumerates them.
        // Adding to or removing from the list leaves the table alone, and an empty table gives an
        // empty list.
        ListView<MuBossVO> murList = new ListView<MuBossVO>();
        DictionaryView<int, MuBossVO> dic = ConfigVO<MuBossVO>.Instance.GetData();
        DictionaryView<int, MuBossVO>.Enumerator enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, MuBossVO> item = enumerator.Current;
            murList.Add(item.Value);
        }

        return murList;
    }
}
