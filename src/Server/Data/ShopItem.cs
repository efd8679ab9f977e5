/*
 * Describes a priced shop offer: goods item string, purchase limit, original and current price,
 * and price type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ShopItem
    {
        [ProtoMember(1)]
        public string GoodsItem;
        [ProtoMember(2)]
        public int Limit;
        [ProtoMember(3)]
        public int OrgPrice;
        [ProtoMember(4)]
        public int Price;
        [ProtoMember(5)]
        public int PriceType;
    }
}
