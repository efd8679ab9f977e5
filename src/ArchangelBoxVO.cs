/*
 * Holds one archangel box row with a goods ID, a type and an All text. CopyFrom runs the base read
 * first and then reads its own attributes, and GetDataByID fetches a row from the ConfigVO table.
 */
using System;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;


public class ArchangelBoxVO : TableVO
{
    public Int32 ID;
    public Int32 GoodsID;
    public Int32 Type;
    public string All;

    public ArchangelBoxVO()
    {
       
    }


    public override void CopyFrom(XElement xml)
    {

        //根节点
        base.CopyFrom(xml);
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("GoodsID", ref GoodsID);
        xml.ParseInt("Type", ref Type);
        xml.ParseStr("All", ref All);
    }


    public static ArchangelBoxVO GetDataByID(int id)
    {
        return ConfigVO<ArchangelBoxVO>.Instance.GetData(id);
    }
}
