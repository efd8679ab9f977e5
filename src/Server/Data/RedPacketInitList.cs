using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketInitList
    {
        [ProtoMember(1)]
        public List<long> HadPickedList;
        [ProtoMember(2)]
        public Dictionary<int, List<long>> RedPacketsList;
    }
}
