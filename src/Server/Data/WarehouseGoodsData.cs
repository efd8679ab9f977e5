/*
 * Protobuf pair of a GoodsData and a float weight for it.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class WarehouseGoodsData
    {
        [ProtoMember(1)]
        public GoodsData GoodsData;
        [ProtoMember(2)]
        public float GoodsDataWeight;
    }
}
