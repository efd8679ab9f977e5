/*
 * Protobuf-net request to move goods, by long db id, from m_src_type to a destination type and
 * index.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagGoodsMoveReq
    {
        [ProtoMember(1)]
        public int m_dest_index;
        [ProtoMember(2)]
        public int m_dest_type;
        [ProtoMember(3)]
        public long m_goodsDbId;
        [ProtoMember(4)]
        public int m_src_type;
    }
}
