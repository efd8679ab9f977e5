/*
 * Protobuf request listing 64-bit goods ids in m_goodsList.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgStoneRecycleReq
    {
        [ProtoMember(1)]
        public List<long> m_goodsList;
    }
}
