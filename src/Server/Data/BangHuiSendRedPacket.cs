/*
 * Protobuf request with a LuckyTxt string, a packet count and a TotalZuanShi amount.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiSendRedPacket
    {
        [ProtoMember(1)]
        public string LuckyTxt;
        [ProtoMember(2)]
        public int PacketCount;
        [ProtoMember(3)]
        public int TotalZuanShi;
    }
}
