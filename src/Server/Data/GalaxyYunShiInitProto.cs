/*
 * Protobuf message holding the four non-error fields of GalaxyRefreshYunShiResultProto, each under
 * a tag one lower than there.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyYunShiInitProto
    {
        [ProtoMember(1)]
        public List<ExtPropData> extProps;
        [ProtoMember(2)]
        public int refreshTime;
        [ProtoMember(3)]
        public List<ExtPropData> yunShiProps;
        [ProtoMember(4)]
        public int yunshiID;
    }
}
