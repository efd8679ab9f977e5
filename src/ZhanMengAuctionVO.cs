/*
 * Holds one auction item row read from XML. Rows are found either by ID through the ConfigVO cache
 * or by GoodsID through a linear scan.
 */
using Mellalia.Xml;
using AldaRix.GameEngine.Common;

using UnityEngine;
///战盟拍卖
public class ZhanMengAuctionVO : TableVO
{
    public  string Name;
    public  string GoodsID;
    public  int BidPrice;
    public  int Fare;
    public  int Price;
    public  int CurrencyType;

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("GoodsID", ref GoodsID);
        xml.ParseInt("BidPrice",ref BidPrice);
        xml.ParseInt("Fare",ref Fare);
        xml.ParseInt("Price",ref Price);
        xml.ParseInt("CurrencyType",ref CurrencyType);
    }

    public static ZhanMengAuctionVO GetZhanMengAuctionVO(int id)
    {
        return ConfigVO<ZhanMengAuctionVO>.Instance.GetData(id);
    }
    public static ZhanMengAuctionVO GetZhanMengAuctionVO(string goodId)
    {
        var iter = ConfigVO<ZhanMengAuctionVO>.Instance.GetData().GetEnumerator();
        while (iter.MoveNext())
        {
            // Scans the cached rows in enumeration order and returns the first whose GoodsID
            // equals goodId by ordinal string comparison, or null when none does.
            if (iter.Current.Value.GoodsID == goodId)
            {
                return iter.Current.Value;
            }
        }
        return null;
    }
}
