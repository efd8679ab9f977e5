/*
 * Holds one rebate table row with its FanLi rate and can list every loaded row.
 */
using System.Collections.Generic;
using UnityEngine;
using Mellalia.Contract;
using AldaRix.Common;


/// <summary>
/// VIP返利表
/// </summary>
public class MuFanLiVO : TableVO
{
    //充值B折数
    public float FanLi;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseFloat("FanLi", ref this.FanLi);
    }

    //获取所有返利信息
    public static ListView<MuFanLiVO> GetAllData()
    {
		// Builds a fresh list of all rows in dictionary enumeration order. An empty table yields
		// an empty list rather than null.
		ListView<MuFanLiVO> murList = new ListView<MuFanLiVO>();
        DictionaryView<int, MuFanLiVO> dic = ConfigVO<MuFanLiVO>.Instance.GetData();
        DictionaryView<int, MuFanLiVO>.Enumerator enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, MuFanLiVO> item = enumerator.Current;
            murList.Add(item.Value);
        }
        return murList;
    }

}
