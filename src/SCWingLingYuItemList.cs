using ProtoBuf;

[ProtoContract]
public class SCWingLingYuItemList
{
    [ProtoMember(1)]
    public int lingyus;
}
