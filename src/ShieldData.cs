using ProtoBuf;

[ProtoContract]
public class ShieldData
{
}
