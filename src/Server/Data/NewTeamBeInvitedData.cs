/*
 * Protobuf record joining a TeamID and TargetType to ByRoleName and role fields like those of
 * NewTeamApplyRoleData.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewTeamBeInvitedData
    {
        [ProtoMember(1)]
        public string ByRoleName;
        [ProtoMember(2)]
        public int CombatForce;
        [ProtoMember(3)]
        public int Lvl;
        [ProtoMember(4)]
        public int MapCode;
        [ProtoMember(5)]
        public int Occupation;
        [ProtoMember(6)]
        public int TargetType;
        /// <summary>
        /// TeamID is the only 64-bit field here; the other numbers are ints.
        /// </summary>
        [ProtoMember(7)]
        public long TeamID;
        [ProtoMember(8)]
        public int VipLv;
        [ProtoMember(9)]
        public int ZhuanZhiLv;
        [ProtoMember(10)]
        public string headIconURL;
        [ProtoMember(11)]
        public string openid;
    }
}
