/*
 * Maps trade-category rows loaded from XML onto goods and groups them for listing.
 * GetVObyCategoriy walks every row through GetEnumrator and picks a row for a GoodVO in one of
 * three ways: by an explicit '|' list of goods IDs, by a '|' list of categories, or by a single
 * category plus occupation. GetTypeDic regroups the same rows, first by Type and then by ID. Both
 * read the shared ConfigVO<JiaoYiTypeVO> table, so it must be loaded before either is called.
 */
using System;
using UnityEngine;
using Server;


public class JiaoYiTypeVO : TableVO
{
	public int Type;
	
	public string Name;
	
	public int Occupation;
	
	public string Categoriy;
	
	public string ToSex;
	
	public string GoodsID;
	
	public string ShaiXuanMingCheng;
	
	public string ShaiXuanJieShu;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		base.CopyFrom(xml);
		xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("Type", ref this.Type);
		xml.ParseStr("Name", ref this.Name);
		xml.ParseInt("Occupation", ref this.Occupation);
		xml.ParseStr("Categoriy", ref this.Categoriy);
		xml.ParseStr("ToSex", ref this.ToSex);
		xml.ParseStr("GoodsID", ref this.GoodsID);
		xml.ParseStr("ShaiXuanMingCheng", ref this.ShaiXuanMingCheng);
		xml.ParseStr("ShaiXuanJieShu", ref this.ShaiXuanJieShu);
	}
	
	public static JiaoYiTypeVO GetDataByID(int id)
	{
		return ConfigVO<JiaoYiTypeVO>.Instance.GetData(id);
	}
	
	public static AldaRix.Common.DictionaryView<int, JiaoYiTypeVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<JiaoYiTypeVO>.Instance.GetData().GetEnumerator();
	}
	
	public static JiaoYiTypeVO GetVObyCategoriy(GoodVO goodVO)
	{
		int category = goodVO.Categoriy;
		JiaoYiTypeVO vo = null;
		AldaRix.Common.DictionaryView<int, JiaoYiTypeVO>.Enumerator enumrator = GetEnumrator();
		while (enumrator.MoveNext()){
			JiaoYiTypeVO temp = enumrator.Current.Value;
			if (temp == null)	{
				continue;
			}
			// A non-empty GoodsID takes precedence, and the Categoriy column of that row is then
			// not consulted.
			if (!temp.GoodsID.Equals(string.Empty))	{
				string[] strArray = temp.GoodsID.Split(new char[]
				{
					'|'
				});
				if (strArray != null && strArray.Length > 0)	{
					for (int j = 0; j < strArray.Length; j++)					{
						int number;
						// A part that fails to parse leaves number at 0, so "12|x" matches an item
						// with ID 12 or ID 0. The break below ends only this for loop, so the
						// while keeps scanning and a later matching row replaces vo.
						int.TryParse(strArray[j], out number);
						if (goodVO.ID == number)						{
							vo = temp;
							break;
						}
					}
				}
			}
			else if (temp.Categoriy != null && temp.Categoriy.Contains("|"))			{
				// Reached only for rows with an empty GoodsID whose Categoriy contains '|'. For
				// example, "3|5" matches items of category 3 or 5, and again the break leaves only
				// the inner loop.
				string[] categoryParts = temp.Categoriy.Split(new char[]
				{
					'|'
				});
				if (categoryParts != null && categoryParts.Length > 0)				{
					for (int i = 0; i < categoryParts.Length; i++)					{
						int number;
						int.TryParse(categoryParts[i], out number);
						if (number == category)						{
							vo = temp;
							break;
						}
					}
				}
			}
			else			{
				int index;
				// An empty or non-numeric Categoriy gives index 0.
				int.TryParse(temp.Categoriy, out index);
				// For a positive category, index must equal it and the category must be 1–6,
				// 11–32, 500 or 600. An item whose _ToOccupation is negative accepts any row
				// occupation. This break ends the whole scan, so no later row is examined.
				if (category > 0)				{
					if (index == category && ((category >= 11 && category < 33) || (category >= 0 && category <= 6) || category == 500 || category == 600) && temp.Occupation >= 0)					{
						if (goodVO._ToOccupation < 0 || goodVO._ToOccupation == temp.Occupation)						{
							vo = temp;
							break;
						}
}
				}
				else				{
					// With category 0 or below, only 0 passes the range check, and index is then
					// ignored. The first row with Occupation >= 0 and a fitting occupation ends
					// the scan.
					if (((category >= 11 && category < 33) || (category >= 0 && category <= 6) || category == 500 || category == 600) && temp.Occupation >= 0)					{
						if (goodVO._ToOccupation < 0 || goodVO._ToOccupation == temp.Occupation)						{
							vo = temp;
							break;
						}
					}
				}
			}
		}
		enumrator.Dispose();
		// Null if no row matched.
		return vo;
	}
	
	public static AldaRix.Common.DictionaryView<int, AldaRix.Common.DictionaryView<int, JiaoYiTypeVO>> GetTypeDic()
	{
		// Outer key is Type and inner key is the row ID. For example, rows 1 and 2 of Type 3 give
		// {3: {1: row1, 2: row2}}.
		AldaRix.Common.DictionaryView<int, AldaRix.Common.DictionaryView<int, JiaoYiTypeVO>> typesByType = new AldaRix.Common.DictionaryView<int, AldaRix.Common.DictionaryView<int, JiaoYiTypeVO>>();
		AldaRix.Common.DictionaryView<int, JiaoYiTypeVO>.Enumerator enumrator = GetEnumrator();
		while (enumrator.MoveNext())
		{
			JiaoYiTypeVO typeVo = enumrator.Current.Value;
			int tradeType = typeVo.Type;
			AldaRix.Common.DictionaryView<int, JiaoYiTypeVO> typesOfType = null;
			if (typesByType.ContainsKey(tradeType))
			{
				typesOfType = typesByType[tradeType];
			}
			else
			{
				typesOfType = new AldaRix.Common.DictionaryView<int, JiaoYiTypeVO>();
				typesByType.Add(tradeType, typesOfType);
			}
			// A repeated ID within one Type replaces the earlier entry instead of throwing.
			if (typesOfType.ContainsKey(typeVo.ID))
			{
				typesOfType[typeVo.ID] = typeVo;
			}
			else
			{
				typesOfType.Add(typeVo.ID, typeVo);
			}
		}
		enumrator.Dispose();
		return typesByType;
	}
}
