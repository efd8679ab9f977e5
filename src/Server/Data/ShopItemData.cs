/*
 * Describes a role's shop entry: role, places, sales, shop data and FenYe IDs, buy count, nested
 * goods info, and five mall strings.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ShopItemData
    {
        [ProtoMember(1)]
        public int BuyTimes;
        [ProtoMember(2)]
        public string FSMall;
        [ProtoMember(3)]
        public string GSMall;
        [ProtoMember(4)]
        public string JSMall;
        [ProtoMember(5)]
        public string MJSMall;
        [ProtoMember(6)]
        public int PlacesID;
        [ProtoMember(7)]
        public int RoleID;
        [ProtoMember(8)]
        public string SDMall;
        [ProtoMember(9)]
        public int SalesID;
        [ProtoMember(10)]
        public int ShopDataID;
        [ProtoMember(11)]
        public ShopGoodsInfo goodsInfo;
        /// <summary>
        /// FenYeID holds the highest tag, 12, so a new field needs 13 or above to keep earlier
        /// encodings readable.
        /// </summary>
        [ProtoMember(12)]
        public int FenYeID;
    }
}
