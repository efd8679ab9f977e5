/*
 * Protobuf reply that splits FlowerLogInfo entries into a received list under tag 1 and a sent
 * list under tag 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FlowerLogRsp
    {
        [ProtoMember(1)]
        public List<FlowerLogInfo> receiveLogInfoList;
        [ProtoMember(2)]
        public List<FlowerLogInfo> sendLogInfoList;
    }
}
