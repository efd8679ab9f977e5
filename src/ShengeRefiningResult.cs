/*
 * Protobuf result: error code, main ID, an int-to-int property map and the refining type.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ShengeRefiningResult
{
    [ProtoMember(1)]
    public int errorCode;
    [ProtoMember(2)]
    public int mainID;
    [ProtoMember(3)]
    public Dictionary<int, int> props;
    [ProtoMember(4)]
    public int refiningType;
}
