/*
 * Protobuf ranking entry with the role ID, name, combat force and ranking under wire tags 1 to 4.
 */
using ProtoBuf;

namespace AldaRix.GameEngine.Data
{
    [ProtoContract]
    public class PlayerJingJiRankingData
    {
        [ProtoMember(1)]
        public int roleId;

        [ProtoMember(2)]
        public string roleName;

        [ProtoMember(3)]
        public int combatForce;

        [ProtoMember(4)]
        public int ranking;
    }
}
