/*
 * Protobuf store entry: five mall strings (FSMall, GSMall, JSMall, MJSMall, SDMall), NewMallID,
 * PlacesID, SalesID, per-role and total buy counts, and a ShopGoodsInfo.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFSecretStoreData
    {
        [ProtoMember(1)]
        public string FSMall;
        [ProtoMember(2)]
        public string GSMall;
        [ProtoMember(3)]
        public string JSMall;
        [ProtoMember(4)]
        public string MJSMall;
        [ProtoMember(5)]
        public int NewMallID;
        [ProtoMember(6)]
        public int PlacesID;
        /// <summary>
        /// RoleBuyTimes and TotalBuyTimes are separate counters under tags 7 and 10.
        /// </summary>
        [ProtoMember(7)]
        public int RoleBuyTimes;
        [ProtoMember(8)]
        public string SDMall;
        [ProtoMember(9)]
        public int SalesID;
        [ProtoMember(10)]
        public int TotalBuyTimes;
        [ProtoMember(11)]
        public ShopGoodsInfo goodsInfo;
    }
}
