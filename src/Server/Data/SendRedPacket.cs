/*
 * Requests sending a red packet: its greeting text, money type, total money, packet count, packet
 * type and receiver role ID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SendRedPacket
    {
        [ProtoMember(1)]
        public string LuckyTxt;
        [ProtoMember(2)]
        public int MoneyType;
        [ProtoMember(3)]
        public int PacketCount;
        [ProtoMember(4)]
        public int ReceiverRid;
        [ProtoMember(5)]
        public int RedPacketType;
        [ProtoMember(6)]
        public int TotalMoneyCount;
    }
}
