using ProtoBuf;

[ProtoContract]
public class SoulBeastData
{
    [ProtoMember(1)]
    public int duanshu;
    [ProtoMember(2)]
    public int exp;
    [ProtoMember(3)]
    public int jieshu;
    [ProtoMember(4)]
    public int soulId;
}
