/*
 * Protobuf entry for one red packet: picked count, packet id, nested RedPacketData, long send time
 * and a RedPacketRoleData sender.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiRedPacketData
    {
        [ProtoMember(1)]
        public int HadPickedTimes;
        [ProtoMember(2)]
        public int PacketId;
        [ProtoMember(3)]
        public RedPacketData RedPacket;
        [ProtoMember(4)]
        public long SendPacketTime;
        [ProtoMember(5)]
        public RedPacketRoleData Sender;
    }
}
