/*
 * Holds one upgrade cost row read from XML, keyed by ZhanHunLevel, with gold, a goods ID and
 * count, and a PropertyUp value; any missing attribute reads as -1.
 */
using UnityEngine;

/// <summary>
/// 这个用来描述 当战魂升级的时候需要消耗的金币和材料 ，也就是战魂的升级方案 
/// </summary>
public class ZhanHunSchemeVO : TableVO
{
    public int CostGold;
    public int GoodsID;
    public int GoodsNum;
    public float PropertyUp;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        this.ID = xml.GetAttributeInt("ZhanHunLevel", -1);
        this.CostGold = xml.GetAttributeInt("CostGold", -1);
        this.GoodsID = xml.GetAttributeInt("GoodsID", -1);
        this.GoodsNum = xml.GetAttributeInt("GoodsNum", -1);
        this.PropertyUp = xml.GetAttributeFloat("PropertyUp", -1);
    }
}
