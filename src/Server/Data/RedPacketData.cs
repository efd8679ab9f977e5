using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketData
    {
        [ProtoMember(1)]
        public string HadPickedTimes;
        [ProtoMember(2)]
        public long PacketId;
        [ProtoMember(3)]
        public RedPacketData RedPacket;
        [ProtoMember(4)]
        public RoleData RoleData;
        [ProtoMember(5)]
        public long EndPacketTime;
        [ProtoMember(6)]
        public long EndRecordPacketTime;
        [ProtoMember(7)]
        public string LuckyTxt;
        [ProtoMember(8)]
        public int PacketCount;
        [ProtoMember(9)]
        public int RedPacketType;
        [ProtoMember(10)]
        public long SendPacketTime;
        [ProtoMember(11)]
        public string TotalZuanShi;
    }
}
