/*
 * Protobuf request with a role ID and a type.
 */
using ProtoBuf;

[ProtoContract]
public class ShengeRefiningProto
{
    [ProtoMember(1)]
    public int roleid;
    [ProtoMember(2)]
    public int type;
}
