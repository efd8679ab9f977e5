/*
 * Protobuf-net request carrying a single int bag m_type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagGoodsDataReq
    {
        [ProtoMember(1)]
        public int m_type;
    }
}
