/*
 * Protobuf message with the item count as field 1 and the item id as field 2.
 */
using ProtoBuf;

[ProtoContract]
public class GoodsExtractData
{
    [ProtoMember(1)]
    public int Goods_Count;
    [ProtoMember(2)]
    public int Goods_Id;
}
