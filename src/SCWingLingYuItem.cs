using ProtoBuf;

[ProtoContract]
public class SCWingLingYuItem
{
}
