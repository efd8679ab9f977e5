/*
 * Holds one rank-up table row, parsed from XML by CopyFrom.
 */
using UnityEngine;
using Mellalia.Contract;


public class MountRankUpVO : TableVO
{
	public string ZSLuckyRate;
	public string LuckyRate;
	public int NeedJinBi;
	public int NeedZuanShi;
	public string NeedGoods;
	public int RankUpExp;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml) 
	{
		// The row's ID comes from the Rank attribute, and both lucky rates are kept as unparsed
		// strings.
		xml.ParseInt("Rank", ref this.ID);
		xml.ParseStr("ZSLuckyRate", ref this.ZSLuckyRate);
		xml.ParseStr("LuckyRate", ref this.LuckyRate);
		xml.ParseInt("NeedJinBi", ref this.NeedJinBi);
		xml.ParseInt("NeedZuanShi", ref this.NeedZuanShi);
		xml.ParseStr("NeedGoods", ref this.NeedGoods);
		xml.ParseInt("RankUpExp", ref this.RankUpExp);
	}
}
