using AldaRix.Common;
using ProtoBuf;

/// <summary>
/// 魂石碎片表
/// </summary>
public class SplitVO : TableVO
{
    /// <summary>
    /// 碎片ID
    /// </summary>
    public int Piece;

    /// <summary>
    /// 分解获得碎片数量
    /// </summary>
    public int PieceNum;

    /// <summary>
    /// Reads the key from a column named "Id", not "ID", so it does not call the base.
    /// </summary>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("Id", ref ID);
        xml.ParseInt("Piece", ref Piece);
        xml.ParseInt("PieceNum", ref PieceNum);
    }
}
