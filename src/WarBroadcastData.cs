using ProtoBuf;

[ProtoContract]
public class WarBroadcastData
{
    [ProtoMember(1)]
    public int killNum;
    [ProtoMember(2)]
    public int type;
}
