/*
 * Message pairing a long red packet id with the packet data and a RoleData.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketLookUpData
    {
        [ProtoMember(1)]
        public RedPacketData RedPacket;
        [ProtoMember(2)]
        public long RedPacketId;
        [ProtoMember(3)]
        public RoleData RoleData;
    }
}
