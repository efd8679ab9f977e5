/*
 * Protobuf reply with a QWActivityUnit and an integer error code, laid out like MsgReturnShareRsp.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgReturnGetActivityDataRsp
    {
        [ProtoMember(1)]
        public QWActivityUnit m_activityData;
        [ProtoMember(2)]
        public int m_errorCode;
    }
}
