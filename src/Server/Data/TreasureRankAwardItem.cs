/*
 * Protobuf rank reward: two goods strings for one int rank.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class TreasureRankAwardItem
    {
        [ProtoMember(1)]
        public string Goods1;
        [ProtoMember(2)]
        public string Goods2;
        [ProtoMember(3)]
        public int Rank;
    }
}
