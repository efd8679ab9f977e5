/*
 * Protobuf-net reply naming a goods db id, an int m_reason and a bag m_type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagGoodsDestoryRsp
    {
        [ProtoMember(1)]
        public int m_goodsDbId;
        [ProtoMember(2)]
        public int m_reason;
        [ProtoMember(3)]
        public int m_type;
    }
}
