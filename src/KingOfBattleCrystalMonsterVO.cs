/*
 * Holds one XML-loaded row giving a monster ID, name and X/Y position, and exposes the whole table
 * as a list.
 */
using UnityEngine;
using Server;


public class KingOfBattleCrystalMonsterVO : TableVO
{
	public int MonsterID;
	
	public string Name;
	
	public int X;
	
	public int Y;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID",ref this.ID);
        xml.ParseInt("MonsterID",ref this.MonsterID);
        xml.ParseStr("Name",ref this.Name);
        xml.ParseInt("X",ref this.X);
        xml.ParseInt("Y",ref this.Y);
    }
	
	/// <summary>
	/// Returns the config's whole list as is, with no filtering by MonsterID.
	/// </summary>
	public static AldaRix.Common.ListView<KingOfBattleCrystalMonsterVO> getAllKingOfBattleCrystalMonsterVOByMonsterID()
	{
		AldaRix.Common.ListView<KingOfBattleCrystalMonsterVO> list = ConfigVO<KingOfBattleCrystalMonsterVO>.Instance.GetDataList();
        return list;
	}
}
