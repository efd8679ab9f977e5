using ProtoBuf;

[ProtoContract]
public class ShengeGoodsExtractProto
{
    [ProtoMember(1)]
    public int items;
}
