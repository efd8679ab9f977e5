/*
 * Holds one XML-loaded row with Level, JinBi, LingLi and JieShu columns. Rows are read from the
 * shared ConfigVO<JueXingLevelCostVO> table either by key or by enumeration.
 */
using UnityEngine;
using Server;


public class JueXingLevelCostVO : TableVO
{
	public int Level;
	
	public int JinBi;
	
	public int LingLi;
	
	public int JieShu;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		base.CopyFrom(xml);
		xml.ParseInt("Level", ref this.Level);
		xml.ParseInt("JinBi", ref this.JinBi);
		xml.ParseInt("LingLi", ref this.LingLi);
		xml.ParseInt("JieShu", ref this.JieShu);
	}
	
	public static JueXingLevelCostVO GetDataByID(int id)
	{
		return ConfigVO<JueXingLevelCostVO>.Instance.GetData(id);
	}
	
	public static AldaRix.Common.DictionaryView<int, JueXingLevelCostVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<JueXingLevelCostVO>.Instance.GetData().GetEnumerator();
	}
}
