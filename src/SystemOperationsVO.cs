/// <summary>
/// 一键操作开放表格
/// </summary>
public class SystemOperationsVO : TableVO
{
    public string Title;

    public int MinLevel;

    public int MinZhuanSheng;

    public int MaxZhuanSheng;

    public int MaxLevel;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Reads ID directly instead of calling base.CopyFrom; the four bounds and Title come from
        // attributes named like their fields.
        xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("MinZhuanSheng", ref this.MinZhuanSheng);
        xml.ParseInt("MaxZhuanSheng", ref this.MaxZhuanSheng);
        xml.ParseInt("MinLevel", ref this.MinLevel);
        xml.ParseInt("MaxLevel", ref this.MaxLevel);
        xml.ParseStr("Title", ref this.Title);
    }
}
