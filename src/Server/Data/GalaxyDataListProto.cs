/*
 * Protobuf message wrapping a list of GalaxyData entries under tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyDataListProto
    {
        [ProtoMember(1)]
        public List<GalaxyData> GalaxyDataList;
    }
}
