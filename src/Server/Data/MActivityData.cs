/*
 * Protobuf-net activity record of m_Id, begin and end DateTime values in protobuf-net's own
 * DateTime encoding, and an m_rankList kept in order that arrives as null when empty.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MActivityData
    {
        [ProtoMember(1)]
        public int m_Id;
        [ProtoMember(2)]
        public DateTime m_beginDate;
        [ProtoMember(3)]
        public DateTime m_endDate;
        [ProtoMember(4)]
        public List<MActivityRankItem> m_rankList;
    }
}
