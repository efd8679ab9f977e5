/*
 * Protobuf-net request with source and destination m_type ints.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagGoodsMoveAll
    {
        [ProtoMember(1)]
        public int m_dest_type;
        [ProtoMember(2)]
        public int m_src_type;
    }
}
