/*
 * Holds rows with costs and two attribute strings, and offers three views over the shared ConfigVO
 * table. These are a lookup by ID, a flat list of rows, and a map from property ID to rate parsed
 * from JinBiShuXing. Each call walks the whole table again, and nothing is cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server;


public class JingLianShuXingVO : TableVO
{
	public string Name;
	
	public string NeedGoods;
	
	public int NeedJinBi;
	
	public int NeedZuanShi;
	
	public string JinBiShuXing;
	
	public string ZuanShiShuXing;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		xml.ParseInt("ID", ref this.ID);
		xml.ParseStr("Name", ref this.Name);
		xml.ParseStr("NeedGoods", ref this.NeedGoods);
		xml.ParseInt("NeedJinBi", ref this.NeedJinBi);
		xml.ParseInt("NeedZuanShi", ref this.NeedZuanShi);
		xml.ParseStr("JinBiShuXing", ref this.JinBiShuXing);
		xml.ParseStr("ZuanShiShuXing", ref this.ZuanShiShuXing);
	}
	
	/// <summary>
	/// Does a linear scan comparing each row's own ID field rather than the dictionary key, and
	/// returns the first match or null.
	/// </summary>
	public static JingLianShuXingVO GetJingLianShuXingVO(int id)
	{
		JingLianShuXingVO vo = null;
		AldaRix.Common.DictionaryView<int, JingLianShuXingVO>.Enumerator enumrator = ConfigVO<JingLianShuXingVO>.Instance.GetData().GetEnumerator();
		while (enumrator.MoveNext())
		{
			KeyValuePair<int, JingLianShuXingVO> item = enumrator.Current;
			if (item.Value.ID == id)
			{
				vo = enumrator.Current.Value;
				break;
			}
		}
		return vo;
	}
	
	public static AldaRix.Common.ListView<JingLianShuXingVO> GetAllData()
	{
		// Builds a new list on each call, in the dictionary's enumeration order, so adding to or
		// removing from it does not change the table.
		AldaRix.Common.ListView<JingLianShuXingVO> list = new AldaRix.Common.ListView<JingLianShuXingVO>();
		AldaRix.Common.DictionaryView<int, JingLianShuXingVO> view = ConfigVO<JingLianShuXingVO>.Instance.GetData();
		AldaRix.Common.DictionaryView<int, JingLianShuXingVO>.Enumerator enumrator = view.GetEnumerator();
		while (enumrator.MoveNext())
		{
			KeyValuePair<int, JingLianShuXingVO> item = enumrator.Current;
			list.Add(item.Value);
		}
		return list;
	}
	
	public static Dictionary<long, double> GetZhanLiRate()
	{
		Dictionary<long, double> rateValue = new Dictionary<long, double>();
		AldaRix.Common.DictionaryView<int, JingLianShuXingVO> view = ConfigVO<JingLianShuXingVO>.Instance.GetData();
		// If the table is missing, an empty map is returned.
		if (view != null)
		{
			AldaRix.Common.DictionaryView<int, JingLianShuXingVO>.Enumerator enumrator = view.GetEnumerator();
			while (enumrator.MoveNext())
			{
				JingLianShuXingVO vo = enumrator.Current.Value;
				// Example: "1,0,0,0,0.5;2,0,0,0,1.2" gives {1: 0.5, 2: 1.2}. A group with fewer
				// than five values is skipped.
				string[] arr = vo.JinBiShuXing.Split(';');
				if (arr != null)
				{
					for (int i = 0; i < arr.Length; i++)
					{
						string[] sub = arr[i].Split(',');
						if (sub.Length < 5)
						{
							continue;
						}
						// Unparsable fields leave 0, so a bad rate reads as 0 and a bad ID is
						// stored under key 0.
						long propID = 0L;
						double ratevalue = 0;
						long.TryParse(sub[0],out propID);
						double.TryParse(sub[4], out ratevalue);
						// The first rate seen for a property ID wins, and later groups or rows
						// with the same ID are ignored.
						if (!rateValue.ContainsKey(propID))
						{
							rateValue.Add(propID, ratevalue);
						}
					}	
				}
				
			}
			enumrator.Dispose();
		}
		return rateValue;
	}
}
