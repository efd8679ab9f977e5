/*
 * Protobuf record of four integer fields, tagged 1 to 4 in declaration order.
 */
using ProtoBuf;

[ProtoContract]
public class BraveData
{
    [ProtoMember(1)]
    public int IsDead;
    [ProtoMember(2)]
    public int MaxRound;
    [ProtoMember(3)]
    public int RefreshNum;
    [ProtoMember(4)]
    public int Round;
}
