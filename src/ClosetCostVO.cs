/*
 * Holds one closet slot cost row read from XML and filters all loaded rows by outfit type.
 * CopyFrom lets the base class read its fields first, then unpacks OpenLimit and OpenCost from
 * comma-separated strings.
 */
using AldaRix.Common;
using System;
using Mellalia.Xml;

public class ClosetCostVO : TableVO
{
    public int Order;
    public int Type;
    public int OpenLimit;
    public int CostType;
    public int OpenCost;

    public ClosetCostVO()
    {
    }
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        Order = xml.GetAttributeInt("Order", -1);
        Type = xml.GetAttributeInt("Type", -1);

        string openLimitStr = xml.GetAttributeStr("OpenLimit");
        if (!string.IsNullOrEmpty(openLimitStr))
        {
            string[] openLimitArr = openLimitStr.Split(',');
            // Only the third comma field is kept, so "1,2,30" gives OpenLimit 30. A string with
            // fewer than three fields throws.
            OpenLimit = int.Parse(openLimitArr[2]);//更改为等级开放
        }

        string priceStr = xml.GetAttributeStr("OpenCost");
        if(!string.IsNullOrEmpty(priceStr))
        {
            // OpenCost is a type,amount pair, so "1,500" gives CostType 1 and OpenCost 500.
            string[] priceArr = priceStr.Split(',');
            CostType = int.Parse(priceArr[0]);
            OpenCost = int.Parse(priceArr[1]);
        }
    }

    /// <summary>
    /// 根据时装类型筛选出相应的梦幻空间精灵数据
    /// </summary>
    /// <param name="outFitType"></param>
    /// <returns></returns>
    public static ListView<ClosetCostVO> GetClosetCostListByType(OutFitTypeEnum outFitType)
    {
        // Returns an empty list, not null, when no row has the outfit type. Matches keep the order
        // of the loaded list.
        ListView<ClosetCostVO> costList = new ListView<ClosetCostVO>();
        ListView<ClosetCostVO> allCoseCostList = ConfigVO<ClosetCostVO>.Instance.GetDataList();
        int type = (int)outFitType;
        for (int i = 0; i < allCoseCostList.Count; i++)
        {
            if (allCoseCostList[i].Type==type)
            {
                costList.Add(allCoseCostList[i]);
            }
        }
        return costList;
    }
}
