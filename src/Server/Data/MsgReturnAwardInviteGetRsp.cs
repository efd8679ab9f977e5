/*
 * Protobuf reply with a QWActivityUnit on tag 1 and an integer error code on tag 2.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgReturnAwardInviteGetRsp
    {
        [ProtoMember(1)]
        public QWActivityUnit m_activityData;
        [ProtoMember(2)]
        public int m_errorCode;
    }
}
