/*
 * Protobuf-net request with a single int m_type; a zero value is not written.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagResetReq
    {
        [ProtoMember(1)]
        public int m_type;
    }
}
