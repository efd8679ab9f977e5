/*
 * Protobuf reply with an error code, a list of GoodsNeed entries and a list of 64-bit ids in
 * m_recyleGoodsList.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgStoneRecycleRsp
    {
        [ProtoMember(1)]
        public int m_errorCode;
        [ProtoMember(2)]
        public List<GoodsNeed> m_goodsList;
        [ProtoMember(3)]
        public List<long> m_recyleGoodsList;
    }
}
