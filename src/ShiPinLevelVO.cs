using System;
using System.Collections.Generic;

/// <summary>
/// The cost of raising an ornament to the level of the row's ID.
/// </summary>
public class ShiPinLevelVO : TableVO
{
    public int CostJinBi;
    public int LingWenCost;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("CostJinBi", ref CostJinBi);
        xml.ParseInt("LingWenCost", ref LingWenCost);
    }

    /// <summary>
    /// The row of the level, null past the top level.
    /// </summary>
    public static ShiPinLevelVO GetDataByID(int level)
    {
        return ConfigVO<ShiPinLevelVO>.Instance.GetData(level);
    }

    /// <summary>
    /// The number of levels.
    /// </summary>
    public static int TotalCount
    {
        get { return ConfigVO<ShiPinLevelVO>.Instance.GetData().Count; }
    }
}
