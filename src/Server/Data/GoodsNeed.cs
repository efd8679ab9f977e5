/*
 * Protobuf message of three integers: Binging, GoodsCount and GoodsID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GoodsNeed
    {
        [ProtoMember(1)]
        public int Binging;
        [ProtoMember(2)]
        public int GoodsCount;
        [ProtoMember(3)]
        public int GoodsID;
    }
}
