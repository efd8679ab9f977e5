/*
 * Protobuf reply with an integer error code and m_lastSetTime held as a 64-bit long.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgGetMainGuardTimeRsp
    {
        [ProtoMember(1)]
        public int m_errorCode;
        [ProtoMember(2)]
        public long m_lastSetTime;
    }
}
