using ProtoBuf;

[ProtoContract]
public class ItemProto
{
}
