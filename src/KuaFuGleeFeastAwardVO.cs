/*
 * Holds one XML-loaded row describing an NPC's map position and direction, time strings, use
 * counts and several award amounts. Rows are fetched from the shared
 * ConfigVO<KuaFuGleeFeastAwardVO> table either by key or by enumeration.
 */
using UnityEngine;
using Server;


public class KuaFuGleeFeastAwardVO : TableVO
{
	public int NPCID;
	
	public int MapCode;
	
	public int X;
	
	public int Y;
	
	public int Direction;
	
	public string ProhibitedTime;
	
	public string BeginTime;
	
	public string OverTime;
	
	public int FunctionID;
	
	public string Picture;
	
	public int ConductBindJinBi;
	
	public int SumNum;
	
	public int UseNum;
	
	public int BindJinBi;
	
	public int EXPAward;
	
	public int XingHunAward;
	
	public int ZhanGongAward;
	
	public int ZuanShiRatio;
	
	public int RongLianZhi;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		// Unlike several sibling tables, this one lets base.CopyFrom handle the common columns and
		// does not parse ID itself.
		base.CopyFrom(xml);
		xml.ParseInt("NPCID", ref this.NPCID);
		xml.ParseInt("MapCode", ref this.MapCode);
		xml.ParseInt("X", ref this.X);
		xml.ParseInt("Y", ref this.Y);
		xml.ParseInt("Direction", ref this.Direction);
		xml.ParseStr("ProhibitedTime", ref this.ProhibitedTime);
		xml.ParseStr("BeginTime", ref this.BeginTime);
		xml.ParseStr("OverTime", ref this.OverTime);
		xml.ParseInt("FunctionID", ref this.FunctionID);
		xml.ParseStr("Picture", ref this.Picture);
		xml.ParseInt("ConductBindJinBi", ref this.ConductBindJinBi);
		xml.ParseInt("SumNum", ref this.SumNum);
		xml.ParseInt("UseNum", ref this.UseNum);
		xml.ParseInt("BindJinBi", ref this.BindJinBi);
		xml.ParseInt("EXPAward", ref this.EXPAward);
		xml.ParseInt("XingHunAward", ref this.XingHunAward);
		xml.ParseInt("ZhanGongAward", ref this.ZhanGongAward);
		xml.ParseInt("ZuanShiRatio", ref this.ZuanShiRatio);
		xml.ParseInt("RongLianZhi", ref this.RongLianZhi);
	}
	
	/// <summary>
	/// The id is passed straight to the config table as its key.
	/// </summary>
	public static KuaFuGleeFeastAwardVO GetDataByID(int id)
	{
		return ConfigVO<KuaFuGleeFeastAwardVO>.Instance.GetData(id);
	}
	
	public static AldaRix.Common.DictionaryView<int, KuaFuGleeFeastAwardVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<KuaFuGleeFeastAwardVO>.Instance.GetData().GetEnumerator();
	}
}
