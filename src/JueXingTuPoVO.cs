/*
 * Holds one XML-loaded row. After reading its columns, CopyFrom splits the goods, growth and
 * fight-growth strings on '|' into arrays, so callers need not split them again. Rows are fetched
 * from the shared ConfigVO<JueXingTuPoVO> table.
 */
using System;
using UnityEngine;
using Server;


public class JueXingTuPoVO : TableVO
{
	public int JieShu;
	
	public int JinBi;
	
	public string GoodSId;
	
	public string ShuXingGrowth;
	
	public string FightShuXingGrowth;
	
	public int ShenGeJieShu;
	
	public int ZhanLi;
	
	public string ChangGuiTeXiao;
	
	public string LingLiTeXiao;
	
	public int LingLi;

    /// <summary>
    /// Filled from the ChangGuiWeapon attribute, not from an attribute with this field's name.
    /// </summary>
    public string NormalStateWeaponStr;
    /// <summary>
    /// 灵力 WeaponID
    /// </summary>
    public string LingLiStateWeaponStr;

	/// <summary>
	/// Set at the end of CopyFrom. For example, GoodSId "5|6" gives ["5","6"].
	/// </summary>
	public string[] GoodIdStrs;
	
	public string[] ShuXingGrowthStrs;
	
	public string[] FightShuXingGrowthStrs;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		base.CopyFrom(xml);
		xml.ParseInt("JieShu", ref this.JieShu);
		xml.ParseInt("JinBi", ref this.JinBi);
		xml.ParseStr("GoodSId", ref this.GoodSId);
		xml.ParseStr("ShuXingGrowth", ref this.ShuXingGrowth);
		xml.ParseStr("FightShuXingGrowth", ref this.FightShuXingGrowth);
		xml.ParseInt("ShenGeJieShu", ref this.ShenGeJieShu);
		xml.ParseInt("ZhanLi", ref this.ZhanLi);
		xml.ParseStr("ChangGuiTeXiao", ref this.ChangGuiTeXiao);
		xml.ParseStr("LingLiTeXiao", ref this.LingLiTeXiao);
		xml.ParseInt("LingLi", ref this.LingLi);
        xml.ParseStr("ChangGuiWeapon", ref NormalStateWeaponStr);
	    xml.ParseStr("LingLiWeapon", ref LingLiStateWeaponStr);
		GoodIdStrs = GoodSId.Split('|');
		if (GoodIdStrs == null)
		{
			GoodIdStrs = new string[]
			{
				GoodSId
			};
		}
		// These splits must come after the parse calls above, because they read the fields those
		// calls fill.
		ShuXingGrowthStrs = ShuXingGrowth.Split('|');
		FightShuXingGrowthStrs = FightShuXingGrowth.Split('|');
	}
	
	public static JueXingTuPoVO GetDataByID(int id)
	{
		return ConfigVO<JueXingTuPoVO>.Instance.GetData(id);
	}
	
	public static AldaRix.Common.DictionaryView<int, JueXingTuPoVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<JueXingTuPoVO>.Instance.GetData().GetEnumerator();
	}
}
