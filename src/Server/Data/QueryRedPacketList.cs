/*
 * Red packet list message; HadPickedList holds long ids while RedPacketData.PacketId is an int, so
 * matching them needs widening.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QueryRedPacketList
    {
        [ProtoMember(1)]
        public List<long> HadPickedList;
        [ProtoMember(2)]
        public List<RedPacketData> RedPackets;
    }
}
