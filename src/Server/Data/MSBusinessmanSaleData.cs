/*
 * Protobuf-net sale entry for a GoodsID under a SalesID, with Price, Discount and BangDing, and
 * the counts RoleBuyTimes, TotalBuyTimes, BuyNum and ServerBuyMaxNum; the type itself enforces no
 * limit.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MSBusinessmanSaleData
    {
        [ProtoMember(1)]
        public int BangDing;
        [ProtoMember(2)]
        public int BuyNum;
        [ProtoMember(3)]
        public int Discount;
        [ProtoMember(4)]
        public int GoodsID;
        [ProtoMember(5)]
        public int Price;
        [ProtoMember(6)]
        public int RoleBuyTimes;
        [ProtoMember(7)]
        public int SalesID;
        [ProtoMember(8)]
        public int ServerBuyMaxNum;
        [ProtoMember(9)]
        public int TotalBuyTimes;
    }
}
