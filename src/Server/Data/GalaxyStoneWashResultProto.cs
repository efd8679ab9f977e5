/*
 * Protobuf reply with the dbid, an error code and a wash_props list of ExtPropData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyStoneWashResultProto
    {
        [ProtoMember(1)]
        public long dbid;
        [ProtoMember(2)]
        public int errorCode;
        [ProtoMember(3)]
        public List<ExtPropData> wash_props;
    }
}
