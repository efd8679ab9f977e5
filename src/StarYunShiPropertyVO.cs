/*
 * Reads one table row from XML and provides a static lookup that returns the PropID of the row
 * with a given ID.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;

public class StarYunShiPropertyVO : TableVO
{
	public int PropID;

	public StarYunShiPropertyVO()
	{
	}

	public override void CopyFrom(XElement xml)
	{
		xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("ErJiShuXing", ref PropID);
	}

	public static int GetStarYunShiPropertyPropID(int id)
	{
		StarYunShiPropertyVO data = ConfigVO<StarYunShiPropertyVO>.Instance.GetData(id);
		// An ID with no row logs an error and returns 0 instead of throwing.
		if (data == null)
		{
			UnityEngine.Debug.LogError("策划同学检查配置StarYunShiProperty.xml  没有找到配置ID:" + id);
		    return 0;
		}
		return data.PropID;
	}
}
