/*
 * Red packet message that can nest another RedPacketData and mixes types: times and TotalZuanShi
 * are strings, money amounts are long, and counts are int.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketData
    {
        [ProtoMember(1)]
        public int HadPickedTimes;
        [ProtoMember(2)]
        public int PacketId;
        /// <summary>
        /// A nested packet of the same type; the chain must end in null, because protobuf-net
        /// cannot serialize a packet that leads back to itself.
        /// </summary>
        [ProtoMember(3)]
        public RedPacketData RedPacket;
        [ProtoMember(4)]
        public RoleData RoleData;
        [ProtoMember(5)]
        public string EndPacketTime;
        [ProtoMember(6)]
        public string EndRecordPacketTime;
        [ProtoMember(7)]
        public string LuckyTxt;
        [ProtoMember(8)]
        public int PacketCount;
        [ProtoMember(9)]
        public int RedPacketType;
        [ProtoMember(10)]
        public string SendPacketTime;
        [ProtoMember(11)]
        public RedPacketRoleData Sender;
        [ProtoMember(12)]
        public string TotalZuanShi;
        [ProtoMember(13)]
        public long HadPickedMoneyCount;
        [ProtoMember(14)]
        public int MoneyType;
        [ProtoMember(15)]
        public long TotalMoneyCount;
    }
}
