/*
 * Protobuf record with three integers: GoodsID, GoodsNum and Binging.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class OramentRetGoods
    {
        [ProtoMember(1)]
        public int Binging;
        [ProtoMember(2)]
        public int GoodsID;
        [ProtoMember(3)]
        public int GoodsNum;
    }
}
