/*
 * Protobuf pool entry with an ID, a goods ID, a goods count and a LeftCount integer.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GodTreasureAwardPoolItem
    {
        [ProtoMember(1)]
        public int GoodsCount;
        [ProtoMember(2)]
        public int GoodsID;
        [ProtoMember(3)]
        public int ID;
        [ProtoMember(4)]
        public int LeftCount;
    }
}
