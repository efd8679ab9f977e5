/// <summary>
/// Base row of every table. ID is the key the rows are stored under.
/// </summary>
public class TableVO
{
    public int ID;
    /// <summary>
    /// 从XElement解析出来
    /// </summary>
    /// <param name="xml"></param>
    public virtual void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
    }
}
