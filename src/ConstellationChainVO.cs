/*
 * Config rows read from XML, with a lookup that finds the last row whose point requirement is met
 * by the points given per star.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using Mellalia.Xml;

public class ConstellationChainVO:TableVO 
{
	public string TotalPoint;
	public string Attribute;
	public string Text;
	public int ZhanLi;

	public override void CopyFrom(XElement xml)
	{
		base.CopyFrom(xml);
		xml.ParseStr("TotalPoint",ref TotalPoint);
		xml.ParseStr("Attribute",ref Attribute);
		xml.ParseStr("Text",ref Text);
		xml.ParseInt("ZhanLi",ref ZhanLi);
	}


	public static ConstellationChainVO GetDataByID(int id)
	{
		return ConfigVO<ConstellationChainVO>.Instance.GetData(id);
	}

	//获得全部的信息
	public static DictionaryView<int, ConstellationChainVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<ConstellationChainVO>.Instance.GetData().GetEnumerator();
	}

	public static ConstellationChainVO GetDataByStar(Dictionary<int,int> temp)
	{
		ConstellationChainVO data = null;
		DictionaryView<int, ConstellationChainVO>.Enumerator dataList = GetEnumrator();
		while (dataList.MoveNext())
		{
			int cstPointTotal = 0 ;    //全星系加点数
			// TotalPoint holds 'needed,starId', and points are summed over every map entry whose
			// star key is at least starId. Example: '10,3' with {1:5, 3:4, 5:8} sums 4+8=12, which
			// meets 10.
			string[] needArray = dataList.Current.Value.TotalPoint.Split(',');
			int needTotal = 0;
			int starId = 0;
			if(needArray[0]!=null)
			{
				needTotal = int.Parse(needArray[0]);
				starId = int.Parse(needArray[1]);
			}
			
			if(temp != null)
			{
				Dictionary<int,int>.Enumerator mapData = temp.GetEnumerator();
				while(mapData.MoveNext())
				{
					if(mapData.Current.Key>=starId)
					{
						cstPointTotal += mapData.Current.Value;
					}
				}
				mapData.Dispose();
				// Rows are taken in enumerator order and the scan stops at the first unmet
				// requirement, so the result is the last row met before it. With a null map
				// nothing is chosen and null is returned.
				if (cstPointTotal >= needTotal)
				{
					data = dataList.Current.Value;
				}
				else break;
			}
		}
		dataList.Dispose();
		return data;
	}
}
