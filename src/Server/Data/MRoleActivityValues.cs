/*
 * Protobuf-net wrapper giving a single int m_value its own message.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MRoleActivityValues
    {
        [ProtoMember(1)]
        public int m_value;
    }
}
