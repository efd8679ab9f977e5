/*
 * Protobuf request whose single field m_Id is a list of integers, not one id.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgMActivityRedPointReq
    {
        [ProtoMember(1)]
        public List<int> m_Id;
    }
}
