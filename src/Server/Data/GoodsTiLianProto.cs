/*
 * Protobuf request with a dbids list of longs, an equipType and an rid integer.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GoodsTiLianProto
    {
        [ProtoMember(1)]
        public List<long> dbids;
        [ProtoMember(2)]
        public int equipType;
        [ProtoMember(3)]
        public int rid;
    }
}
