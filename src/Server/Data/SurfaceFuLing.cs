/*
 * Protobuf result that carries an int dbid, an error code and a list of RandomOutProp entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SurfaceFuLing
    {
        [ProtoMember(1)]
        public int dbid;
        [ProtoMember(2)]
        public int errorCode;
        [ProtoMember(3)]
        public List<RandomOutProp> fulingProps;
    }
}
