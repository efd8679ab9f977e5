/*
 * Protobuf reply with five integer values, a period begin date and the m_pool list of
 * GodTreasureAwardPoolItem entries.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgGodTreasureGetDrawPoolRsp
    {
        [ProtoMember(1)]
        public int m_godProcess;
        [ProtoMember(2)]
        public int m_godTreasureElite;
        [ProtoMember(3)]
        public int m_godTreasureKey;
        [ProtoMember(4)]
        public int m_godTreasurePoints;
        [ProtoMember(5)]
        public int m_godTreasureTimes;
        /// <summary>
        /// DateTime is not a native protobuf type; protobuf-net encodes it itself, so both ends
        /// need matching protobuf-net DateTime handling.
        /// </summary>
        [ProtoMember(6)]
        public DateTime m_periodBeginDate;
        [ProtoMember(7)]
        public List<GodTreasureAwardPoolItem> m_pool;
    }
}
