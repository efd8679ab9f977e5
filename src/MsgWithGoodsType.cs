using ProtoBuf;

[ProtoContract]
public class MsgWithGoodsType
{
}
