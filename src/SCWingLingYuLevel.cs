/*
 * Protobuf message with an ErrorCode and a LingYuID, tags 1 and 2.
 */
using ProtoBuf;

[ProtoContract]
public class SCWingLingYuLevel
{
    [ProtoMember(1)]
    public int ErrorCode;
    [ProtoMember(2)]
    public int LingYuID;
}
