/*
 * Holds one XML-loaded row of monster placement, respawn, score and buff data, and finds a row by
 * MonsterID in the shared ConfigVO<KingOfBattleMonsterVO> list.
 */
using UnityEngine;
using Server;


public class KingOfBattleMonsterVO : TableVO
{
	public int CodeID;
	
	public int MonsterID;
	
	public int MonsterType;
	
	public int RebornID;
	
	public string Name;
	
	public int X;
	
	public int Y;
	
	public int Time;
	
	public string JiFen;
	
	public string Buff;
	
	public int BuffTime;
	
	public int PursuitRadius;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
		xml.ParseInt("ID",ref this.ID);
		xml.ParseInt("CodeID",ref this.CodeID);
		xml.ParseInt("MonsterID",ref this.MonsterID);
		xml.ParseInt("MonsterType",ref this.MonsterType);
		xml.ParseInt("RebornID",ref this.RebornID);
		xml.ParseStr("Name",ref this.Name);
		xml.ParseInt("X",ref this.X);
		xml.ParseInt("Y",ref this.Y);
		xml.ParseInt("Time",ref this.Time);
		xml.ParseStr("JiFen",ref this.JiFen);
		xml.ParseStr("Buff",ref this.Buff);
		xml.ParseInt("BuffTime",ref this.BuffTime);
		xml.ParseInt("PursuitRadius",ref this.PursuitRadius);
    }
	
	//根据MonsterID获取对应的KingOfBattleMonsterVO
	public static KingOfBattleMonsterVO getKingOfBattleMonsterVOByMonsterID(int MonsterID)
	{
		// Returns the first row in list order whose MonsterID matches. It returns null when the
		// list is missing or nothing matches, so a row sharing a MonsterID with an earlier row is
		// never returned.
		AldaRix.Common.ListView<KingOfBattleMonsterVO> list = ConfigVO<KingOfBattleMonsterVO>.Instance.GetDataList();
		if(list == null)
		{
			return null;
		}
		for(int i = 0;i<list.Count;i++)
		{
			if(list[i].MonsterID == MonsterID)
			{
				return list[i];
			}
		}
		return null;
	}
}
