/*
 * Holds one spawn row for a BingHuo boss: monster code, FuBenID, two position strings, radius,
 * count, timeslot, birth rate and begin time, all read from one XML element by CopyFrom.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;

public class BingHuoZLBossVO : TableVO
{
    public int Code;

    public int FuBenID;

	public string PosI;
	
	public string PosII;
	
	public int Radius;
	
	public int Num;
	
	public int Timeslot;
	
	public int BirthRate;
	
	public int BeginTime;

	public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("Code", ref this.Code);
        xml.ParseInt("FuBenID", ref FuBenID);
        // Both positions stay raw strings, and their format is left to the code that reads them.
        xml.ParseStr("PosI", ref PosI);
        xml.ParseStr("PosII", ref PosII);
        xml.ParseInt("Radius", ref Radius);
        xml.ParseInt("Num", ref Num);
        xml.ParseInt("Timeslot", ref Timeslot);
        xml.ParseInt("BirthRate", ref BirthRate);
        xml.ParseInt("BeginTime", ref BeginTime);
    }
}
