/*
 * Protobuf reply carrying a QWActivityUnit, an integer award id and an error code.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgReturnAwardDrawRsp
    {
        [ProtoMember(1)]
        public QWActivityUnit m_activityData;
        [ProtoMember(2)]
        public int m_awardId;
        [ProtoMember(3)]
        public int m_errorCode;
    }
}
