/*
 * Protobuf-net rank row pairing a role name with an int value.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MActivityRankItem
    {
        [ProtoMember(1)]
        public string m_roleName;
        [ProtoMember(2)]
        public int m_roleValue;
    }
}
