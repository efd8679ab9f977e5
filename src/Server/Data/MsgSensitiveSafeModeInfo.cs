/*
 * Protobuf message with two integers: bind_phone_num_flag_ and security_result_.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgSensitiveSafeModeInfo
    {
        [ProtoMember(1)]
        public int bind_phone_num_flag_;
        [ProtoMember(2)]
        public int security_result_;
    }
}
