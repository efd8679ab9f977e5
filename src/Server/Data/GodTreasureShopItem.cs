/*
 * Protobuf shop entry with an ID, a Goods string, a BuyNum and a NeedShenXi integer.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GodTreasureShopItem
    {
        [ProtoMember(1)]
        public int BuyNum;
        [ProtoMember(2)]
        public string Goods;
        [ProtoMember(3)]
        public int ID;
        [ProtoMember(4)]
        public int NeedShenXi;
    }
}
