/*
 * Relation table row read from XML, with two level fields.
 */
using Mellalia.Contract;
using Mellalia.Xml;

/// <summary>
/// 声望关系表
/// </summary>
public class CreditRelationsVO : TableVO
{
    public int Key;

    /// <summary>
    /// 主声望类型ID
    /// </summary>
    public int RelationID;

    /// <summary>
    /// 关系声望的等级
    /// </summary>
    public int RelationLevel;

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        // The columns are crossed: 'Key' becomes ID, which keys the row in ConfigVO, and 'ID' goes
        // into the Key field.
        xml.ParseInt("Key", ref ID);
        xml.ParseInt("ID", ref Key);
        xml.ParseInt("RelationID", ref RelationID);
        xml.ParseInt("RelationLevel", ref RelationLevel);
    }
}
