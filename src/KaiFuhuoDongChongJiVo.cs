/*
 * Holds one XML-loaded row with minimum ZhuanSheng and level, two goods strings and a Roles
 * string. It offers a lookup by ID and a full list over the shared ConfigVO<KaiFuhuoDongChongJiVo>
 * table.
 */
using UnityEngine;
using Server;
using System.Collections.Generic;


public class KaiFuhuoDongChongJiVo : TableVO
{
	public string MinZhuanSheng;
	
	public int MinLevel;
	
	public string GoodsOne;
	
	public string GoodsTwo;
	
	public string Roles;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		// ID is read here directly, since base.CopyFrom is not called.
		xml.ParseInt("ID", ref this.ID);
		xml.ParseStr("MinZhuanSheng", ref this.MinZhuanSheng);
		xml.ParseInt("MinLevel", ref this.MinLevel);
		xml.ParseStr("GoodsOne", ref this.GoodsOne);
		xml.ParseStr("GoodsTwo", ref this.GoodsTwo);
		xml.ParseStr("Roles", ref this.Roles);
	}
	
	/// <summary>
	/// Does a linear scan over the table comparing each row's ID field, and returns the first match
	/// or null.
	/// </summary>
	public static KaiFuhuoDongChongJiVo GetKaiFuhuoDongChongJiVo(int id)
    {
        KaiFuhuoDongChongJiVo vo = null;
        AldaRix.Common.DictionaryView<int, KaiFuhuoDongChongJiVo>.Enumerator enumrator = ConfigVO<KaiFuhuoDongChongJiVo>.Instance.GetData().GetEnumerator();
        while (enumrator.MoveNext())
        {
            KeyValuePair<int, KaiFuhuoDongChongJiVo> item = enumrator.Current;
            if (item.Value.ID == id)
            {
                vo = enumrator.Current.Value;
                break;
            }
        }
        return vo;
    }
	
	/// <summary>
	/// Copies every row into a fresh list in the dictionary's enumeration order.
	/// </summary>
	public static AldaRix.Common.ListView<KaiFuhuoDongChongJiVo> GetAllData()
    {
        AldaRix.Common.ListView<KaiFuhuoDongChongJiVo> list = new AldaRix.Common.ListView<KaiFuhuoDongChongJiVo>();
        AldaRix.Common.DictionaryView<int, KaiFuhuoDongChongJiVo> view = ConfigVO<KaiFuhuoDongChongJiVo>.Instance.GetData();
        AldaRix.Common.DictionaryView<int, KaiFuhuoDongChongJiVo>.Enumerator enumrator = view.GetEnumerator();
        while (enumrator.MoveNext())
        {
            KeyValuePair<int, KaiFuhuoDongChongJiVo> item = enumrator.Current;
            list.Add(item.Value);
        }
        return list;
    }
}
