/*
 * Protobuf record with a role's id, name, sex, occupation, combat force, server id and ranking,
 * all ints except roleName.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class PlayerJingJiMiniData
    {
        [ProtoMember(1)]
        public int combatForce;
        [ProtoMember(2)]
        public int occupationId;
        [ProtoMember(3)]
        public int ranking;
        [ProtoMember(4)]
        public int roleId;
        [ProtoMember(5)]
        public string roleName;
        [ProtoMember(6)]
        public int serverID;
        [ProtoMember(7)]
        public int sex;
    }
}
