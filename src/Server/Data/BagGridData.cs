/*
 * Protobuf bag grid description: a long m_openTick plus integer size, type and use count.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BagGridData
    {
        [ProtoMember(1)]
        public long m_openTick;
        [ProtoMember(2)]
        public int m_size;
        [ProtoMember(3)]
        public int m_type;
        [ProtoMember(4)]
        public int m_useCount;
    }
}
