/*
 * Holds one decoration table row, filling its ID, description and decoration ID from same-named
 * XML attributes.
 */
using UnityEngine;
using Mellalia.Contract;
using Mellalia.Xml;

class CommonDecorationVO:TableVO
{
	public string Description;
	public int DecorationID;
	public override void CopyFrom(XElement xml)
	{
		xml.ParseInt("ID", ref this.ID);
		xml.ParseStr("Description", ref this.Description);
		xml.ParseInt("DecorationID", ref this.DecorationID);
	}
}
