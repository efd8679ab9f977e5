/*
 * Holds one row read through attribute getters that fall back to -1, plus a comma-separated list
 * Fx that is indexed by occupation.
 */
using System;
using UnityEngine;
using Server;


public class JumpSettingVO : TableVO
{
	public  int  CamereAngle;
	public int GravitySpeed;
	public int CamereFar;
	public int MinSpeed;
	public string[] Fx;
	public int Distance;
	

	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		
		ID = xml.GetAttributeInt("ID", -1);
		CamereAngle = xml.GetAttributeInt("CamereAngle",-1);
		CamereFar = xml.GetAttributeInt("CamereFar", -1);
		GravitySpeed = xml.GetAttributeInt("GravitySpeed", -1);
		MinSpeed = xml.GetAttributeInt("MinSpeed", -1);
		string data = xml.GetAttributeStr("Fx");
		Fx = data.Split(',');
		Distance = xml.GetAttributeInt("Distance", -1);

	}

    /// <summary>
    /// An occupation past the end of Fx falls back to the first entry. With Fx "10,20", occup 1
    /// gives 20 and occup 5 gives 10. int.Parse throws on a non-numeric entry.
    /// </summary>
    public int GetFx(int occup)
    {
        if (Fx.Length <= occup)
        {
            return int.Parse(Fx[0]);
        }
        return int.Parse(Fx[occup]);
    }
}
