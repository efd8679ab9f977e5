/*
 * Protobuf-net PK outcome with AddExp as a long, AddJinBi, AddZhanGong and Result, plus a rankList
 * of LeaguePKResultInfo rows sent in list order.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeaguePKResult
    {
        [ProtoMember(1)]
        public long AddExp;
        [ProtoMember(2)]
        public int AddJinBi;
        [ProtoMember(3)]
        public int AddZhanGong;
        [ProtoMember(4)]
        public int Result;
        [ProtoMember(5)]
        public List<LeaguePKResultInfo> rankList;
    }
}
