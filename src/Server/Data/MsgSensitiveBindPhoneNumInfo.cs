/*
 * Protobuf message with a single string field, mobile_phone_number_, on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgSensitiveBindPhoneNumInfo
    {
        [ProtoMember(1)]
        public string mobile_phone_number_;
    }
}
