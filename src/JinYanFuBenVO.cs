/*
 * Holds one XML-loaded row describing a map and its monsters, whose monster IDs and positions are
 * kept as '|'-separated text.
 */
using System;
using UnityEngine;
using Server;


public class JinYanFuBenVO : TableVO
{
	public int MapCode;
	
	public string Name;
	
	public string MonsterID;
	
	public string MonsterNumber;
	
	public string MonsterPos;

	public int MonsterSum;

	public string SuccessConditions;


	/// <summary>
	/// Splits MonsterID on every access, so each read allocates a new array. For example, "101|102"
	/// gives ["101","102"].
	/// </summary>
	public string[] monsterIds
	{ 
		get 
		{ 
				return MonsterID.Split('|');
		} 
	}
	
	public string[] monsterPoss
	{
		get
		{
			return MonsterPos.Split('|');
		}
	}


    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
		xml.ParseInt("ID",ref this.ID);
		xml.ParseInt("MapCode",ref this.MapCode);
		xml.ParseStr("Name",ref this.Name);
		xml.ParseStr("MonsterID",ref this.MonsterID);
		xml.ParseStr("MonsterNumber",ref this.MonsterNumber);
		xml.ParseStr("MonsterPos",ref this.MonsterPos);
        xml.ParseInt("MonsterSum",ref this.MonsterSum);
		xml.ParseStr("SuccessConditions",ref this.SuccessConditions);
    }
}
