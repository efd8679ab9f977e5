/*
 * Protobuf result with three integers: awakeLevel, fairyDBID and unsealNum, in that tag order.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AwakeResultProto
    {
        [ProtoMember(1)]
        public int awakeLevel;
        [ProtoMember(2)]
        public int fairyDBID;
        [ProtoMember(3)]
        public int unsealNum;
    }
}
