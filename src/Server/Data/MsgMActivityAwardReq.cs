/*
 * Protobuf request with two integers: m_Id on tag 1 and m_achiementId on tag 2.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgMActivityAwardReq
    {
        [ProtoMember(1)]
        public int m_Id;
        [ProtoMember(2)]
        public int m_achiementId;
    }
}
