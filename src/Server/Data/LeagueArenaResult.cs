/*
 * Protobuf-net arena outcome of Exp, Result and TongQian, plus a rankList of LeagueArenaResultInfo
 * rows whose order is kept on the wire.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeagueArenaResult
    {
        [ProtoMember(1)]
        public long Exp;
        [ProtoMember(2)]
        public int Result;
        [ProtoMember(3)]
        public int TongQian;
        [ProtoMember(4)]
        public List<LeagueArenaResultInfo> rankList;
    }
}
