/*
 * Protobuf-net achievement entry: an m_id with an int m_value and an int m_awardState.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MActivityRoleAchievement
    {
        [ProtoMember(1)]
        public int m_awardState;
        [ProtoMember(2)]
        public int m_id;
        [ProtoMember(3)]
        public int m_value;
    }
}
