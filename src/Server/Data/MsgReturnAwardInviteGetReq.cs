/*
 * Protobuf request carrying a single string, m_openId, on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgReturnAwardInviteGetReq
    {
        [ProtoMember(1)]
        public string m_openId;
    }
}
