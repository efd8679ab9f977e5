/*
 * Protobuf message holding two integers: ChargeID on tag 1, ChargeType on tag 2.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgChargeTlog
    {
        [ProtoMember(1)]
        public int ChargeID;
        [ProtoMember(2)]
        public int ChargeType;
    }
}
