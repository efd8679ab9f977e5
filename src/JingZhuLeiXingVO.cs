/*
 * Holds one XML-loaded row with quality, color, attribute count, text and multiplier. CopyFrom
 * reads ID itself instead of calling base.CopyFrom.
 */
using UnityEngine;
using Server;


class JingZhuLeiXingVO : TableVO
{
	public int QualityID;
	
	public string Color;
	
	public int ShuXingNum;
	
	public string Text;
	
	public int Multiplying;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("QualityID", ref this.QualityID);
		xml.ParseInt("ShuXingNum", ref this.ShuXingNum);
		xml.ParseInt("Multiplying", ref this.Multiplying);
		xml.ParseStr("Color", ref this.Color);
		xml.ParseStr("Text", ref this.Text);
	}
}
