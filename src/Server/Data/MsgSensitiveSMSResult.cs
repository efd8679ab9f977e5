/*
 * Protobuf message carrying one integer, sms_result_, on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgSensitiveSMSResult
    {
        [ProtoMember(1)]
        public int sms_result_;
    }
}
