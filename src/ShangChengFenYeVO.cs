using System;
using System.Collections.Generic;
using AldaRix.Common;

/// <summary>
/// A mall sub-tab (FenYe) and the tab (TabID) it sits under.
/// </summary>
public class ShangChengFenYeVO : TableVO
{
    public int FenYeID;
    public int TabID;
    public string Name;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("FenYeID", ref FenYeID);
        xml.ParseInt("TabID", ref TabID);
        xml.ParseStr("Name", ref Name);
    }

    /// <summary>
    /// Every sub-tab, in ID order of the table.
    /// </summary>
    public static ListView<ShangChengFenYeVO> GetAllFenYeData()
    {
        ListView<ShangChengFenYeVO> list = new ListView<ShangChengFenYeVO>();
        foreach (KeyValuePair<int, ShangChengFenYeVO> item in ConfigVO<ShangChengFenYeVO>.Instance.GetData())
        {
            list.Add(item.Value);
        }
        return list;
    }
}
