/*
 * PLGonggaoTabItemVO reads one tab's settings: ShowGongGaoTab becomes true only for the value 1,
 * and OpenTime and EndTime become DateTime tick counts. PLGonggaoTabVO.CopyFrom turns every child
 * element, whatever its tag, into a tab item. It appends each item to a static dictionary list
 * under the row's Name, and GetGongGaoTabItemVoByPingTai returns that list, or null for an unknown
 * key.
 */
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;
using System;
using Mellalia.Xml;

public class PLGonggaoTabItemVO : TableVO
{
    public int GongGaoAddID = 0;

	public int Type = 0;
	public int TabID = 0;
	public string Name = string.Empty;
	public string Pic = string.Empty;
	public int EffectId = 0;
    public bool ShowGongGaoTab = false;
    public long StartTime = 0;
    public long EndTime = 0;
	public string URL =string.Empty;
	public override void CopyFrom(XElement xml)
	{
		xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("GongGaoAddID", ref this.GongGaoAddID);
		xml.ParseInt("Type", ref this.Type);
		xml.ParseInt("TabID", ref this.TabID);
		xml.ParseStr("Name", ref this.Name);
		xml.ParseStr("Pic", ref this.Pic);
		xml.ParseInt("EffectId", ref this.EffectId);
		xml.ParseStr("URL", ref this.URL);
		int showgongGao =0;
        xml.ParseInt("ShowGongGaoTab", ref showgongGao);
        this.ShowGongGaoTab = showgongGao == 1;
        string szTimeStr = string.Empty;
        xml.ParseStr("OpenTime", ref szTimeStr);
        string szTimeStrEnd = string.Empty;
        xml.ParseStr("EndTime", ref szTimeStrEnd);
        // Both times go through Convert.ToDateTime. If either one fails to parse, the two strings
        // are logged and the parsing stops. StartTime is assigned first, so a bad EndTime leaves
        // StartTime set but EndTime unchanged.
        try
        {
        StartTime = System.Convert.ToDateTime(szTimeStr).Ticks;
        this.EndTime = System.Convert.ToDateTime(szTimeStrEnd).Ticks;
        }
        catch(Exception)
        {
            MUDebug.LogError("Start:" + szTimeStr + ",End:"+szTimeStrEnd);
        }
    }
}

public class PLGonggaoTabVO : TableVO
{
    static Dictionary<string, List<PLGonggaoTabItemVO>> dict = new Dictionary<string, List<PLGonggaoTabItemVO>>();

	public override void CopyFrom(XElement xml)
	{
		// This ID is incremented rather than read from the element.
		ID++;
		string name = string.Empty;
		xml.ParseStr("Name", ref name);
		IEnumerator<XElement> xes = xml.Elements().GetEnumerator();

		while (xes.MoveNext())
		{
			XElement xlist = xes.Current;
			PLGonggaoTabItemVO vo = new PLGonggaoTabItemVO();
			vo.CopyFrom(xlist);
			// Rows sharing a Name add to the same list, in the order they are parsed.
			if (dict.ContainsKey(name))
			{
				dict[name].Add(vo);
			}
			else
			{
				List<PLGonggaoTabItemVO> list = new List<PLGonggaoTabItemVO>();
				list.Add(vo);
				dict.Add(name, list);
			}
		}
	}

	public static List<PLGonggaoTabItemVO> GetGongGaoTabItemVoByPingTai(string PingTai)
	{
		if (dict.ContainsKey(PingTai))
		{
			return dict[PingTai];
		}
		return null;
	}
}
