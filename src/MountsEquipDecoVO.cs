/*
 * Holds one mount equipment decoration row: a slot number, an enhance value and a map of attribute
 * ids to bonus values.
 */
using System.Collections.Generic;
using System.Xml;


public class MountsEquipDecoVO : TableVO
{
	//装备位
	public int Number;
	//坐骑强化锻造
	public int Enhance;
	//追加属性 key 属性id,value 属性值  （属性为坐骑属性列表）
	public Dictionary<int,int> Decoration = new Dictionary<int, int>();
	
	public override void CopyFrom(Mellalia.Xml.XElement xml) 
	{
		xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("Number", ref this.Number);
		xml.ParseInt("Enhance", ref this.Enhance);
		string decoration = string.Empty;
		xml.ParseStr("Decoration", ref decoration);
		if(!string.IsNullOrEmpty(decoration))
		{
			// Pairs are "id,value" separated by '|', so "1,50|3,20" gives {1:50, 3:20}. A repeated
			// id keeps its last value.
			string[] exclusive = decoration.Split('|');
			string[] str;
			foreach(string value in exclusive)
			{
				str = value.Split(',');
				Decoration[int.Parse(str[0])] = int.Parse(str[1]);
			}
		}
	}
}
