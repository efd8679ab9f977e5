/*
 * Protobuf record with a long AuctionTime, a GoodsStr string and two integer prices.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MyAuctionRecordItemInforData
    {
        [ProtoMember(1)]
        public long AuctionTime;
        [ProtoMember(2)]
        public string GoodsStr;
        [ProtoMember(3)]
        public int currentPrice;
        /// <summary>
        /// moneyType is a 64-bit long, although both prices are ints.
        /// </summary>
        [ProtoMember(4)]
        public long moneyType;
        [ProtoMember(5)]
        public int myPrice;
    }
}
