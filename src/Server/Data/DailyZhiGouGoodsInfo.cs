/*
 * Protobuf pair of a goodsId and its goodsNum quantity.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DailyZhiGouGoodsInfo
    {
        [ProtoMember(1)]
        public int goodsId;
        [ProtoMember(2)]
        public int goodsNum;
    }
}
