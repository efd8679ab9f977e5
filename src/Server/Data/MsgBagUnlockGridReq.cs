/*
 * Protobuf-net request with m_count, m_type and an int m_useDiamond rather than a bool.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagUnlockGridReq
    {
        [ProtoMember(1)]
        public int m_count;
        [ProtoMember(2)]
        public int m_type;
        [ProtoMember(3)]
        public int m_useDiamond;
    }
}
