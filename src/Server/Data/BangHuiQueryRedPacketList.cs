/*
 * Protobuf reply pairing an int-to-int HadPickedDict with a list of BangHuiRedPacketData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiQueryRedPacketList
    {
        [ProtoMember(1)]
        public Dictionary<int, int> HadPickedDict;
        [ProtoMember(2)]
        public List<BangHuiRedPacketData> RedPackets;
    }
}
