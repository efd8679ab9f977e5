/*
 * Protobuf message that carries a list of int dbids and a type.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class UnLoadDataProto
    {
        [ProtoMember(1)]
        public List<int> dbids;
        [ProtoMember(2)]
        public int type;
    }
}
