/*
 * Protobuf reply with an addEquipPower integer, the dbids list and an error code.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GoodsTiLianResultProto
    {
        [ProtoMember(1)]
        public int addEquipPower;
        [ProtoMember(2)]
        public List<long> dbids;
        [ProtoMember(3)]
        public int errorCode;
    }
}
