/*
 * Protobuf request carrying one integer, m_Id, on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgMActivityReq
    {
        [ProtoMember(1)]
        public int m_Id;
    }
}
