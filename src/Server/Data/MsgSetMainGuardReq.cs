/*
 * Protobuf request carrying one integer, m_index, on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgSetMainGuardReq
    {
        [ProtoMember(1)]
        public int m_index;
    }
}
