/*
 * Holds one XML-loaded row and splits its ShuXingGrowth text once at load time, so callers can
 * index the parts without splitting again.
 */
using System;
using UnityEngine;
using Server;


public class JueXingLevelVO : TableVO
{
	public int JieShu;
	
	public string ShuXingGrowth;
	
	public int ZhanLiGrowth;
	
	public int MaxLevel;

	/// <summary>
	/// Filled by CopyFrom from ShuXingGrowth. For example, "1|2|3" gives three strings, and text
	/// without '|' gives a one-element array.
	/// </summary>
	public string[] ShuXingGrowthStrs;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		base.CopyFrom(xml);
		xml.ParseInt("JieShu", ref this.JieShu);
		xml.ParseStr("ShuXingGrowth", ref this.ShuXingGrowth);
		xml.ParseInt("ZhanLiGrowth", ref this.ZhanLiGrowth);
		xml.ParseInt("MaxLevel", ref this.MaxLevel);
	    ShuXingGrowthStrs = ShuXingGrowth.Split('|');
	}
	
	public static JueXingLevelVO GetDataByID(int id)
	{
		return ConfigVO<JueXingLevelVO>.Instance.GetData(id);
	}
	
	public static AldaRix.Common.DictionaryView<int, JueXingLevelVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<JueXingLevelVO>.Instance.GetData().GetEnumerator();
	}
}
