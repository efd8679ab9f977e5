/*
 * Protobuf reply whose only field is the integer m_errorCode.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgReturnLoginRsp
    {
        [ProtoMember(1)]
        public int m_errorCode;
    }
}
