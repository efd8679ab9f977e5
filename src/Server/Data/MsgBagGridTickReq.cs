/*
 * Protobuf-net request carrying only a bag m_type int.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagGridTickReq
    {
        [ProtoMember(1)]
        public int m_type;
    }
}
