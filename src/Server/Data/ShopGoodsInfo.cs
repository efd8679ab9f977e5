/*
 * Describes a goods entry in a shop: goods ID, price, money type and discount, a purchase count, a
 * server-wide maximum, a BangDing flag and a ZhanMengLv value.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ShopGoodsInfo
    {
        [ProtoMember(1)]
        public int BangDing;
        [ProtoMember(2)]
        public int Discount;
        [ProtoMember(3)]
        public int GoodsID;
        [ProtoMember(4)]
        public int GouMaiNum;
        [ProtoMember(5)]
        public int MoneyType;
        [ProtoMember(6)]
        public int Price;
        [ProtoMember(7)]
        public int ServerBuyMaxNum;
        [ProtoMember(8)]
        public int ZhanMengLv;
    }
}
