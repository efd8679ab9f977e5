/*
 * Protobuf-net request holding one int m_type under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagUnlockReq
    {
        [ProtoMember(1)]
        public int m_type;
    }
}
