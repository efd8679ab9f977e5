/*
 * Protobuf reply carrying the bag type back, an integer error code and a GoodsData object.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgGuardStoneLevelUpRsp
    {
        [ProtoMember(1)]
        public int m_bagType;
        [ProtoMember(2)]
        public int m_errorCode;
        [ProtoMember(3)]
        public GoodsData m_goodsData;
    }
}
