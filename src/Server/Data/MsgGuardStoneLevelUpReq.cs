/*
 * Protobuf request identifying one item by bag type and its 64-bit m_goodsDbId.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgGuardStoneLevelUpReq
    {
        [ProtoMember(1)]
        public int m_bagType;
        [ProtoMember(2)]
        public long m_goodsDbId;
    }
}
