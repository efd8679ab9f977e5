/*
 * Describes one blood castle instance keyed by its map code. Each row holds entry limits by level
 * and change-life, player and entry caps, kill targets for two monster stages, positions for the
 * gate, crystal, DiaoXiang and boss, reward coefficients and items, and the timing of each phase.
 * CopyFrom fills a row from one XML element, and two static helpers read the loaded table: one
 * copies all rows into a new list and the other finds one row by its key.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;
/// <summary>
/// 血色城堡数据
/// </summary>

public class BloodCastleInfoVO : TableVO
{
	public string Name;
	
	public int MinChangeLife;
	
	public int MinLevel;
	
	public int MaxChangeLife;
	
	public int MaxLevel;
	
	public int ZhanLi;
	
	public string Image;
	
	public string Award;
	
	public int MaxEnter;
	
	public string GoodsIDs;
	
	public int MaxPlayer;
	
	public int NeedKillMonster1Level;
	
	public int NeedKillMonster1Num;
	
	public int NeedKillMonster2Num;
	
	public int NeedKillMonster2ID;
	
	public int NeedCreateMonster2Num;
	
	/// <summary>
	/// This column and GatePos, CrystalPos, DiaoXiangPos and BossPos are kept as raw strings, and
	/// CopyFrom does not parse them.
	/// </summary>
	public string NeedCreateMonster2Pos;
	
	public int NeedCreateMonster2Radius;
	
	public int PursuitRadius;
	
	public int GateID;
	
	public string GatePos;
	
	public int CrystalID;
	
	public string CrystalPos;
	
	public int DiaoXiangID;
	
	public string DiaoXiangPos;
	
	/// <summary>
	/// The three Modulus columns are stored as plain integers with no conversion.
	/// </summary>
	public int TimeModulus;
	
	public int ExpModulus;
	
	public int MoneyModulus;
	
	public string AwardItem1;
	
	public string AwardItem2;
	
	public string BeginTime;
	
	public int PrepareTime;
	
	public int DurationTime;
	
	public int LeaveTime;
	
	public string GuanKaTips;
	
	public int Waves;

    public int BossID;

    public string BossPos;

    public string StageTarget;

    public string TargetPoint;

	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
        // The MapCode attribute becomes the inherited ID, so GetData and the ConfigVO table are
        // indexed by map code; this class has no separate MapCode field.
        xml.ParseInt("MapCode", ref this.ID);
		xml.ParseInt("BossID", ref this.BossID);
        xml.ParseStr("BossPos", ref this.BossPos);
		xml.ParseStr("Name", ref this.Name);
		xml.ParseInt("MinChangeLife", ref this.MinChangeLife);
		xml.ParseInt("MinLevel", ref this.MinLevel);
		xml.ParseInt("MaxChangeLife", ref this.MaxChangeLife);
		xml.ParseInt("MaxLevel", ref this.MaxLevel);
		xml.ParseInt("ZhanLi", ref this.ZhanLi);
		xml.ParseStr("Image", ref this.Image);
		xml.ParseStr("Award", ref this.Award);
		xml.ParseInt("MaxEnter", ref this.MaxEnter);
		xml.ParseStr("GoodsIDs", ref this.GoodsIDs);
		xml.ParseInt("MaxPlayer", ref this.MaxPlayer);
		xml.ParseInt("NeedKillMonster1Level", ref this.NeedKillMonster1Level);
		xml.ParseInt("NeedKillMonster1Num", ref this.NeedKillMonster1Num);
		xml.ParseInt("NeedKillMonster2Num", ref this.NeedKillMonster2Num);
		xml.ParseInt("NeedKillMonster2ID", ref this.NeedKillMonster2ID);
		xml.ParseInt("NeedCreateMonster2Num", ref this.NeedCreateMonster2Num);
		xml.ParseStr("NeedCreateMonster2Pos", ref this.NeedCreateMonster2Pos);
		xml.ParseInt("NeedCreateMonster2Radius", ref this.NeedCreateMonster2Radius);
		xml.ParseInt("PursuitRadius", ref this.PursuitRadius);
		xml.ParseInt("GateID", ref this.GateID);
		xml.ParseStr("GatePos", ref this.GatePos);
		xml.ParseInt("CrystalID", ref this.CrystalID);
		xml.ParseStr("CrystalPos", ref this.CrystalPos);
		xml.ParseInt("DiaoXiangID", ref this.DiaoXiangID);
		xml.ParseStr("DiaoXiangPos", ref this.DiaoXiangPos);
		xml.ParseInt("TimeModulus", ref this.TimeModulus);
		xml.ParseInt("ExpModulus", ref this.ExpModulus);
		xml.ParseInt("MoneyModulus", ref this.MoneyModulus);
		xml.ParseStr("AwardItem1", ref this.AwardItem1);
		xml.ParseStr("AwardItem2", ref this.AwardItem2);
		xml.ParseStr("BeginTime", ref this.BeginTime);
		xml.ParseInt("PrepareTime", ref this.PrepareTime);
		xml.ParseInt("DurationTime", ref this.DurationTime);
		xml.ParseInt("LeaveTime", ref this.LeaveTime);
		xml.ParseStr("GuanKaTips", ref this.GuanKaTips);
		xml.ParseInt("Waves", ref this.Waves);
        xml.ParseStr("StageTarget", ref this.StageTarget);
        xml.ParseStr("TargetPoint", ref this.TargetPoint);
    }

	/// <summary>
	/// Returns a new list on every call, holding references to the shared rows in dictionary
	/// enumeration order; an empty table gives an empty list.
	/// </summary>
	public static ListView<BloodCastleInfoVO> GetAllData()
	{
		ListView<BloodCastleInfoVO> vos = new ListView<BloodCastleInfoVO>();

		DictionaryView<int, BloodCastleInfoVO> data = ConfigVO<BloodCastleInfoVO>.Instance.GetData();
		using (DictionaryView<int, BloodCastleInfoVO>.Enumerator enumerator = data.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				vos.Add(enumerator.Current.Value);
			}
		}
		return vos;
	}

	/// <summary>
	/// Scans for the row whose ID, which is its map code, equals Id. A miss returns a newly built
	/// default instance instead of null, so callers receive null strings and zero numbers rather
	/// than a null reference.
	/// </summary>
	public static BloodCastleInfoVO GetData(int Id)
	{
		BloodCastleInfoVO vo=new BloodCastleInfoVO ();
		
		DictionaryView<int, BloodCastleInfoVO> data = ConfigVO<BloodCastleInfoVO>.Instance.GetData();
		using (DictionaryView<int, BloodCastleInfoVO>.Enumerator enumerator = data.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if(Id==enumerator.Current.Value.ID)
				{
					vo=enumerator.Current.Value;
					break;
				}
			}
		}
		return vo;
	}
}
