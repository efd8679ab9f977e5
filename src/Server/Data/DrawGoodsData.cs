/*
 * Protobuf triple that describes goods by m_id, m_count and an integer m_bind.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DrawGoodsData
    {
        [ProtoMember(1)]
        public int m_bind;
        [ProtoMember(2)]
        public int m_count;
        [ProtoMember(3)]
        public int m_id;
    }
}
