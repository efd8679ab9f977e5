/*
 * PLGonggaoItemVO holds one item's formatting and text attributes. PLGonggaoVO.CopyFrom reads a
 * Name and turns each RecruitOld child element into an item. Each item is appended to a static
 * dictionary list kept under that name, so rows sharing a Name merge into one list.
 * GetGongGaoItemVoByPingTai returns that list, or null for an unknown key.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;
using Mellalia.Xml;


public class PLGonggaoItemVO : TableVO
{
    public int TabID = 0;

	public int Bold = 0;
	public int Size = 0;
	public int IncIndent = 0;
	public int LineInterval = 0;
	public string Pic = string.Empty;
	public string Align = string.Empty;
	public string Color = string.Empty;
	public string Text = string.Empty;
	public int Url = 0;

	public override void CopyFrom(XElement xml)
	{
        xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("TabID", ref this.TabID);
		xml.ParseInt("Bold", ref this.Bold);
		xml.ParseInt("Size", ref this.Size);
		xml.ParseInt("IncIndent", ref this.IncIndent);
		xml.ParseInt("LineInterval", ref this.LineInterval);
		xml.ParseStr("Pic", ref this.Pic);
		xml.ParseStr("Align", ref this.Align);
		xml.ParseStr("Color", ref this.Color);
		xml.ParseStr("Text", ref this.Text);
		xml.ParseInt("Url", ref this.Url);
	}
}

public class PLGonggaoVO : TableVO
{
	static DictionaryView<string, ListView<PLGonggaoItemVO>> dict = new DictionaryView<string, ListView<PLGonggaoItemVO>>();

	public override void CopyFrom(XElement xml)
	{
        xml.ParseInt("ID", ref this.ID);
        // This name becomes the dictionary key that GetGongGaoItemVoByPingTai is later called
        // with.
        string name = XmlManager.GetXElementAttributeStr(xml, "Name");
		List<XElement> xes = xml.ElementsList("RecruitOld");

		for (int i = 0; i < xes.Count; i++)
		{
			XElement xlist = xes[i];
			PLGonggaoItemVO vo = new PLGonggaoItemVO();
			vo.CopyFrom(xlist);
			// The dictionary is static and only ever appended to, so parsing the same element
			// again adds its items a second time.
			if (dict.ContainsKey(name))
			{
				dict[name].Add(vo);
			}
			else
			{
				ListView<PLGonggaoItemVO> list = new ListView<PLGonggaoItemVO>();
				list.Add(vo);
				dict.Add(name, list);
			}
		}
	}

	public static ListView<PLGonggaoItemVO> GetGongGaoItemVoByPingTai(string PingTai)
	{
		if (dict.ContainsKey(PingTai))
		{
			return dict[PingTai];
		}
		return null;
	}

}
