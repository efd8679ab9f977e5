/*
 * Reads one row's ID and its PingTai, Name and Add strings straight from the element, without
 * calling base.CopyFrom.
 */
using AldaRix.GameEngine.Logic;
using Mellalia.Xml;

class PLGongGaoAddVO : TableVO
{
	public string PingTai = string.Empty;
	
	public string Name = string.Empty;

	public string Add = string.Empty;
	
	public override void CopyFrom(XElement xml)
	{
		xml.ParseInt("ID", ref this.ID);
		xml.ParseStr("PingTai", ref this.PingTai);
		xml.ParseStr("Name", ref this.Name);
		xml.ParseStr("Add", ref this.Add);
	}
}
