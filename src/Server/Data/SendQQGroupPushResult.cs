/*
 * Reports a group push outcome: a platform group string, an integer result code and a type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SendQQGroupPushResult
    {
        [ProtoMember(1)]
        public string PlatFormGroup;
        [ProtoMember(2)]
        public int resCode;
        [ProtoMember(3)]
        public int type;
    }
}
