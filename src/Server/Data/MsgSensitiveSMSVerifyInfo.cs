/*
 * Protobuf message carrying one string, sms_serial_, on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgSensitiveSMSVerifyInfo
    {
        [ProtoMember(1)]
        public string sms_serial_;
    }
}
