/*
 * Protobuf request shaped like MsgMActivityAwardReq but carrying a list of m_achiementIds for one
 * m_Id.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgMActivityAwardsReq
    {
        [ProtoMember(1)]
        public int m_Id;
        [ProtoMember(2)]
        public List<int> m_achiementIds;
    }
}
