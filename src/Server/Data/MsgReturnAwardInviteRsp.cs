/*
 * Protobuf reply holding a QWActivityUnit, an error code and the m_openId string on tag 3.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgReturnAwardInviteRsp
    {
        [ProtoMember(1)]
        public QWActivityUnit m_activityData;
        [ProtoMember(2)]
        public int m_errorCode;
        [ProtoMember(3)]
        public string m_openId;
    }
}
