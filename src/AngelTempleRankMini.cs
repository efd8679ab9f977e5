/*
 * Protobuf message pairing a damage point count (tag 1) with a role name (tag 2).
 */
using ProtoBuf;

[ProtoContract]
public class AngelTempleRankMini
{
    [ProtoMember(1)]
    public int DamagePoint;
    [ProtoMember(2)]
    public string RoleName;
}
