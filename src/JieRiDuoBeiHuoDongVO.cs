/*
 * JieRiDuoBeiVO reads its ID and dates from the sibling elements around its own XML node, and its
 * Description from the node itself. It then builds one JieRiDuoBeiItemVO per child element, keyed
 * by the item's ID. JieRiDuoBeiItemVO is a flat row read from attributes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server;
using Mellalia.Xml;


public class JieRiDuoBeiVO : TableVO
{
	public string FromDate;
	
	public string ToDate;
	
	public string AwardStartDate;
	
	public string AwardEndDate;
	
	public string Description;
	
	public Dictionary<int, JieRiDuoBeiItemVO> AllItemVO = new Dictionary<int, JieRiDuoBeiItemVO>();
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		// Without a parent, CopyFrom returns before reading anything, including Description and
		// the items.
		XmlNode node = xml.Parent;
		//父节点
		if (node == null || node.Children == null)		    return;
		for (int i = 0; i < node.Children.Count; i++)		{
			XmlNode temp = node.Children[i];
			// The node itself and non-element children are skipped. Every other sibling is read
			// into the same fields in document order, so a value found on a later sibling replaces
			// an earlier one.
			if (temp.Equals(xml) || !(temp is XElement))				continue;
			XElement tempXe = temp as XElement;
			// The ActivityType attribute, not an ID attribute, becomes this object's ID.
			tempXe.ParseInt("ActivityType", ref this.ID);
			tempXe.ParseStr("FromDate", ref FromDate);
			tempXe.ParseStr("ToDate", ref ToDate);
			tempXe.ParseStr("AwardStartDate", ref AwardStartDate);
			tempXe.ParseStr("AwardEndDate", ref AwardEndDate);
		}
		xml.ParseStr("Description", ref Description);
		//子节点
		if (xml.Children != null)		{
			// Each child element becomes one item, and Dictionary.Add throws if two items share an
			// ID.
			IEnumerator<XElement> emulator = xml.Elements().GetEnumerator();
			while (emulator.MoveNext())			{
				JieRiDuoBeiItemVO itemVO = new JieRiDuoBeiItemVO();
				itemVO.CopyFrom(emulator.Current);
				AllItemVO.Add(itemVO.ID, itemVO);
			}
			emulator.Dispose();
		}
	}
}
public class JieRiDuoBeiItemVO : TableVO
{
	public string Name;
	
	public int TypeID;
	
	public int Depict;
	
	public string Picture;
	
	public int Multiplying;
	
	public int Effective;
	
	public string AwardStartDate;
	
	public string AwardEndDate;
	
	public int Link;
	
	public string ShuoMing;
	
	public string ParamArray;
	
	public int Num;
	
	public int HuoDongTabID;
	
	public int FuBenType;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		// Reads attributes only; base.CopyFrom is not called.
		xml.ParseInt("ID", ref this.ID);
		xml.ParseStr("Name", ref this.Name);
		xml.ParseInt("TypeID", ref this.TypeID);
		xml.ParseInt("Depict", ref this.Depict);
		xml.ParseStr("Picture", ref this.Picture);
		xml.ParseInt("Multiplying", ref this.Multiplying);
		xml.ParseInt("Effective", ref this.Effective);
		xml.ParseStr("AwardStartDate", ref this.AwardStartDate);
		xml.ParseStr("AwardEndDate", ref this.AwardEndDate);
		xml.ParseInt("Link", ref this.Link);
		xml.ParseStr("ShuoMing", ref this.ShuoMing);
		xml.ParseStr("ParamArray", ref this.ParamArray);
		xml.ParseInt("Num", ref this.Num);
		xml.ParseInt("HuoDongTabID", ref this.HuoDongTabID);
		xml.ParseInt("FuBenType", ref this.FuBenType);
	}
}
