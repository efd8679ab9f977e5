/*
 * Protobuf-net rank row for a BH on a ServerID, with an int TokenNums count.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LuoLanRankItemData
    {
        [ProtoMember(1)]
        public int BHID;
        [ProtoMember(2)]
        public string BHName;
        [ProtoMember(3)]
        public int ServerID;
        [ProtoMember(4)]
        public int TokenNums;
    }
}
