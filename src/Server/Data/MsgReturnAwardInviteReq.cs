/*
 * Protobuf request carrying one string, m_openId; same shape as MsgReturnAwardInviteGetReq.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgReturnAwardInviteReq
    {
        [ProtoMember(1)]
        public string m_openId;
    }
}
