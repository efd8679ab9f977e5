/*
 * Holds one single-recharge reward row linking a recharge ID to a claim count and a raw goods
 * string.
 */
using System;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;

/* 单笔充值 */
public class FuLiSingleChongZhiVO : TableVO
{
    public String Type;
    public int ChongZhiID;
    public int ReceiveNum;
    public string GoodsIDs;

    public FuLiSingleChongZhiVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Type", ref Type);
		xml.ParseInt("ChongZhiID", ref ChongZhiID);
        xml.ParseInt("ReceiveNum", ref ReceiveNum);
        xml.ParseStr("GoodsIDs", ref GoodsIDs);
        
    }
}
