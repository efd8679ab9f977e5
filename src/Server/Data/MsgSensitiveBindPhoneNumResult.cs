/*
 * Protobuf message with one integer, bind_result_, on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgSensitiveBindPhoneNumResult
    {
        [ProtoMember(1)]
        public int bind_result_;
    }
}
