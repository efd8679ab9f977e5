/*
 * Protobuf reply with an error code, two ExtPropData lists (extProps and yunShiProps), a refresh
 * time and a yunshiID.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyRefreshYunShiResultProto
    {
        [ProtoMember(1)]
        public int errorCode;
        [ProtoMember(2)]
        public List<ExtPropData> extProps;
        [ProtoMember(3)]
        public int refreshTime;
        [ProtoMember(4)]
        public List<ExtPropData> yunShiProps;
        [ProtoMember(5)]
        public int yunshiID;
    }
}
