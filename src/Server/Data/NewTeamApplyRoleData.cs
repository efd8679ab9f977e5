/*
 * Protobuf record describing a role: id, name, level, occupation, VIP and ZhuanZhiLv levels and
 * combat force.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewTeamApplyRoleData
    {
        [ProtoMember(1)]
        public int CombatForce;
        [ProtoMember(2)]
        public int Lvl;
        [ProtoMember(3)]
        public int Occupation;
        [ProtoMember(4)]
        public int RoleID;
        [ProtoMember(5)]
        public string RoleName;
        [ProtoMember(6)]
        public int VipLv;
        [ProtoMember(7)]
        public int ZhuanZhiLv;
        /// <summary>
        /// headIconURL and openid are strings that may be null; protobuf-net writes nothing for a
        /// null string.
        /// </summary>
        [ProtoMember(8)]
        public string headIconURL;
        [ProtoMember(9)]
        public string openid;
    }
}
