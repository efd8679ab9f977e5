/*
 * Protobuf-net request listing long goods db ids with a bag m_type.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagGoodsRecycleReq
    {
        [ProtoMember(1)]
        public List<long> m_recyclelist;
        [ProtoMember(2)]
        public int m_type;
    }
}
