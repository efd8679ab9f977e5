/*
 * Protobuf-net request to split m_splitCount off the goods with long m_dbId.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagGoodsSplitReq
    {
        [ProtoMember(1)]
        public long m_dbId;
        [ProtoMember(2)]
        public int m_splitCount;
        [ProtoMember(3)]
        public int m_type;
    }
}
