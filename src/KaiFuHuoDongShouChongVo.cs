/*
 * Holds one XML-loaded row with a day number, display text, two goods strings, a model and an
 * effect. It offers a lookup by ID and a full list, and both walk the shared
 * ConfigVO<KaiFuHuoDongShouChongVo> table on each call.
 */
using UnityEngine;
using Server;
using System.Collections.Generic;


public class KaiFuHuoDongShouChongVo : TableVO
{
	public int KaiFuDay;
	
	public string Show;
	
	public string Description;
	
	public string GoodsOne;
	
	public string GoodsTwo;
	
	public string Model;
	
	public string Effect;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		// ID is read here directly, since base.CopyFrom is not called.
		xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("KaiFuDay", ref this.KaiFuDay);
		xml.ParseStr("Show", ref this.Show);
		xml.ParseStr("Description", ref this.Description);
		xml.ParseStr("GoodsOne", ref this.GoodsOne);
		xml.ParseStr("GoodsTwo", ref this.GoodsTwo);
		xml.ParseStr("Model", ref this.Model);
		xml.ParseStr("Effect", ref this.Effect);
	}
	
	/// <summary>
	/// Compares each row's ID field instead of using the dictionary key, so the cost grows with the
	/// table size. Returns the first match, or null if there is none.
	/// </summary>
	public static KaiFuHuoDongShouChongVo GetKaiFuHuoDongShouChongVo(int id)
    {
        KaiFuHuoDongShouChongVo vo = null;
        AldaRix.Common.DictionaryView<int, KaiFuHuoDongShouChongVo>.Enumerator enumrator = ConfigVO<KaiFuHuoDongShouChongVo>.Instance.GetData().GetEnumerator();
        while (enumrator.MoveNext())
        {
            KeyValuePair<int, KaiFuHuoDongShouChongVo> item = enumrator.Current;
            if (item.Value.ID == id)
            {
                vo = enumrator.Current.Value;
                break;
            }
        }
        return vo;
    }
	
	/// <summary>
	/// Returns a new list on each call, in the dictionary's enumeration order, so changes to the
	/// list leave the table unchanged.
	/// </summary>
	public static AldaRix.Common.ListView<KaiFuHuoDongShouChongVo> GetAllStoreData()
    {
        AldaRix.Common.ListView<KaiFuHuoDongShouChongVo> list = new AldaRix.Common.ListView<KaiFuHuoDongShouChongVo>();
        AldaRix.Common.DictionaryView<int, KaiFuHuoDongShouChongVo> view = ConfigVO<KaiFuHuoDongShouChongVo>.Instance.GetData();
        AldaRix.Common.DictionaryView<int, KaiFuHuoDongShouChongVo>.Enumerator enumrator = view.GetEnumerator();
        while (enumrator.MoveNext())
        {
            KeyValuePair<int, KaiFuHuoDongShouChongVo> item = enumrator.Current;
            list.Add(item.Value);
        }
        return list;
    }
}
