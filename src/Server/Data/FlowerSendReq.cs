/*
 * Protobuf request for flowerNum of flowerId from roleId to toRoleId, with hideName as an int
 * flag; FlowerSendNoticeInfo treats any nonzero value as true.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FlowerSendReq
    {
        [ProtoMember(1)]
        public int flowerId;
        [ProtoMember(2)]
        public int flowerNum;
        [ProtoMember(3)]
        public int hideName;
        [ProtoMember(4)]
        public int roleId;
        [ProtoMember(5)]
        public int toRoleId;
    }
}
