/*
 * A protobuf message carrying one item's DBID as field 1.
 */
using ProtoBuf;

[ProtoContract]
public class ItemProto
{
    [ProtoMember(1)]
    public int DBID;
}
