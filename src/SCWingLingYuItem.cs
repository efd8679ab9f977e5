/*
 * Protobuf message pairing an integer ID with a Level, tags 1 and 2.
 */
using ProtoBuf;

[ProtoContract]
public class SCWingLingYuItem
{
    [ProtoMember(1)]
    public int ID;
    [ProtoMember(2)]
    public int Level;
}
