/// <summary>
/// 公告附加配置VO
/// </summary>
internal class GongGaoAddVO : TableVO
{
    public string PingTai;
    public string Name;
    public string Add;

    public GongGaoAddVO()
    {
    }

    /// <summary>
    /// Reads ID and the three text attributes PingTai, Name and Add; no lookup or other logic is
    /// attached to these rows here.
    /// </summary>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("PingTai", ref PingTai);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Add", ref Add);
    }
}
