/*
 * Protobuf configuration for two dice tiers, high and ordinary, each with a count, a cost type, a
 * cost amount and a GoodsData item, plus two free-use counters. The two tiers mirror each other
 * field for field, using tags 3 to 6 for high and 7 to 10 for ordinary.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DivineDataCfg
    {
        [ProtoMember(1)]
        public int FreeDivineOneNum;
        [ProtoMember(2)]
        public int FreeRefreshJackpotNum;
        [ProtoMember(3)]
        public int HighDice;
        [ProtoMember(4)]
        public int HighDiceCostNum;
        [ProtoMember(5)]
        public int HighDiceCostType;
        /// <summary>
        /// HighDiceGoods and OrdinaryDiceGoods are nested messages that stay null until they are
        /// set or received.
        /// </summary>
        [ProtoMember(6)]
        public GoodsData HighDiceGoods;
        [ProtoMember(7)]
        public int OrdinaryDice;
        [ProtoMember(8)]
        public int OrdinaryDiceCostNum;
        [ProtoMember(9)]
        public int OrdinaryDiceCostType;
        [ProtoMember(10)]
        public GoodsData OrdinaryDiceGoods;
    }
}
