using System;
using System.Collections.Generic;

/// <summary>
/// One colourful (BinFen) event: its time span, the four reward thresholds of its gift boxes
/// (JiHuoIDs, box id to the amount or day that opens it, LimitType 1 money, 2 days) with their
/// icons, and the button that leads on (ButtonType 1 opens the window UILink).
/// </summary>
public class ColorfulActivityTable : TableVO
{
    public DateTime StartTime;
    public DateTime EndTime;
    public int ButtonType;
    public int UILink;
    public int LimitType;
    public Dictionary<int, int> JiHuoIDs;
    public string[] HuoDongTuBiaos;
    public string[] HuoDongTips;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        DateTime.TryParse(xml.GetAttributeStr("StartTime"), out StartTime);
        DateTime.TryParse(xml.GetAttributeStr("EndTime"), out EndTime);
        xml.ParseInt("ButtonType", ref ButtonType);
        xml.ParseInt("UILink", ref UILink);
        xml.ParseInt("LimitType", ref LimitType);
        JiHuoIDs = new Dictionary<int, int>();
        // "id,value|id,value|...", kept in the order given.
        string[] pairs = xml.GetAttributeStr("JiHuoIDs").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < pairs.Length; i++)
        {
            string[] pair = pairs[i].Split(',');
            if (pair.Length == 2)
            {
                JiHuoIDs[int.Parse(pair[0])] = int.Parse(pair[1]);
            }
        }
        HuoDongTuBiaos = xml.GetAttributeStr("HuoDongTuBiaos").Split('|');
        HuoDongTips = xml.GetAttributeStr("HuoDongTips").Split('|');
    }
}
