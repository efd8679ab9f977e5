/*
 * Reads one XML row holding two ID and name pairs, and provides a static lookup that fetches a row
 * by ID from the shared ConfigVO table.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;

public class XingHenZhuanHuanVO : TableVO
{
	public int YuanSuID;
	public string YuanSuName;
	public int ChangGuiID;
	public string ChangGuiName;

	public XingHenZhuanHuanVO()
	{
	}

	public override void CopyFrom(XElement xml)
	{
		xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("YuanSuID", ref this.YuanSuID);
		xml.ParseStr("YuanSuName", ref this.YuanSuName);
		xml.ParseInt("ChangGuiID", ref this.ChangGuiID);
		xml.ParseStr("ChangGuiName", ref this.ChangGuiName);
	}

	public static XingHenZhuanHuanVO GetZhuanHuanVO(int id)
	{
		XingHenZhuanHuanVO data = ConfigVO<XingHenZhuanHuanVO>.Instance.GetData(id);
		// A missing ID is logged but null is still returned, so callers must check for null before
		// reading any field.
		if (data == null)
		{
			UnityEngine.Debug.LogError("策划同学检查配置XingHenZhuanHuan.xml  没有找到配置ID:" + id);
		}
		return data;
	}
}
