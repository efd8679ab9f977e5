/*
 * Holds one talent-point row, read from XML, pairing a required proficiency amount with a required
 * level.
 */
using AldaRix.GameEngine.Data;
using Mellalia.Xml;

using System.Security.AccessControl;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Ionic.Zlib;
using AldaRix.GameEngine.Network;
using ProtoBuf;

public class TianFuDianVO : TableVO
{
    public long NeedExp;			//	需求熟练度
    public int NeedLevel;			//	需求等级

    public TianFuDianVO()
    {
    }

    public override void CopyFrom(XElement xml)
    {
        // The row ID is read from the "TianFuDian" attribute rather than "ID".
        xml.ParseInt("TianFuDian", ref ID);
        xml.ParseLong("NeedExp", ref NeedExp);
        xml.ParseInt("NeedLevel", ref NeedLevel);
        
    }
}
