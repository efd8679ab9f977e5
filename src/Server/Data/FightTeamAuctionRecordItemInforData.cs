/*
 * Protobuf auction record with a hero name, a long AuctionTime, a GoodsStr goods string, an
 * isLoseAuction flag, a moneyType and a price.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FightTeamAuctionRecordItemInforData
    {
        [ProtoMember(1)]
        public string AuctionHeroName;
        [ProtoMember(2)]
        public long AuctionTime;
        [ProtoMember(3)]
        public string GoodsStr;
        [ProtoMember(4)]
        public bool isLoseAuction;
        [ProtoMember(5)]
        public long moneyType;
        /// <summary>
        /// moneyType is a long while price is an int, so price cannot go above int.MaxValue.
        /// </summary>
        [ProtoMember(6)]
        public int price;
    }
}
