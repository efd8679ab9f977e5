/*
 * Holds one XML-loaded row with every column kept as a string, and fetches rows from the shared
 * ConfigVO<JingJiVO> table by key or by enumeration.
 */
using UnityEngine;
using Server;


public class JingJiVO : TableVO
{
	/// <summary>
	/// Redeclaring ID hides the inherited ID member within this class, so CopyFrom stores the
	/// attribute text here.
	/// </summary>
	public string ID;
	
	public string MinRank;
	
	public string MaxRank;
	
	public string CD;
	
	public string Coefficient;
	
	public string ExpCoefficient1;
	
	public string ShengWang1;
	
	public string ExpCoefficient2;
	
	public string ShengWang2;
	
	public string GoodsID;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		base.CopyFrom(xml);
		xml.ParseStr("ID", ref this.ID);
		xml.ParseStr("MinRank", ref this.MinRank);
		xml.ParseStr("MaxRank", ref this.MaxRank);
		xml.ParseStr("CD", ref this.CD);
		xml.ParseStr("Coefficient", ref this.Coefficient);
		xml.ParseStr("ExpCoefficient1", ref this.ExpCoefficient1);
		xml.ParseStr("ShengWang1", ref this.ShengWang1);
		xml.ParseStr("ExpCoefficient2", ref this.ExpCoefficient2);
		xml.ParseStr("ShengWang2", ref this.ShengWang2);
		xml.ParseStr("GoodsID", ref this.GoodsID);
	}
	
	/// <summary>
	/// The int key goes to the config table, not to the string ID field above.
	/// </summary>
	public static JingJiVO GetDataByID(int id)
	{
		return ConfigVO<JingJiVO>.Instance.GetData(id);
	}
	
	public static AldaRix.Common.DictionaryView<int, JingJiVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<JingJiVO>.Instance.GetData().GetEnumerator();
	}
}
