using ProtoBuf;

[ProtoContract]
public class ShengeExtractInfo
{
    [ProtoMember(1)]
    public int errorCode;
    [ProtoMember(2)]
    public int expLingLi;
}
