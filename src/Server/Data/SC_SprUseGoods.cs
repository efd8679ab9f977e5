/*
 * Reports using a goods entry: a result code, the long database ID, goods ID and count.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SC_SprUseGoods
    {
        [ProtoMember(1)]
        public int Result;
        [ProtoMember(2)]
        public long DbId;
        [ProtoMember(3)]
        public int GoodsId;
        [ProtoMember(4)]
        public int GCount;
    }
}
