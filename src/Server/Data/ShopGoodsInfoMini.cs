/*
 * Holds a reduced shop entry: sales ID, NewMallID, price and money type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ShopGoodsInfoMini
    {
        [ProtoMember(1)]
        public int MoneyType;
        [ProtoMember(2)]
        public int NewMallID;
        [ProtoMember(3)]
        public int Price;
        [ProtoMember(4)]
        public int SalesID;
    }
}
