/*
 * Protobuf reply with a single integer field named result.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgSensitiveSmsRsp
    {
        [ProtoMember(1)]
        public int result;
    }
}
