/*
 * Protobuf snapshot of one team member: identity strings, level and combat numbers, map placement,
 * position and online state. Tags 1 to 18 follow alphabetical field order, so a new field takes
 * tag 19 or above rather than shifting existing tags.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CopyTeamMemberData
    {
        [ProtoMember(1)]
        public int CombatForce;
        [ProtoMember(2)]
        public int ElementGuardGoodsId;
        [ProtoMember(3)]
        public int Level;
        [ProtoMember(4)]
        public int MapCode;
        [ProtoMember(5)]
        public int MapInstanceID;
        /// <summary>
        /// NewCurrentLifeV and NewMaxLifeV are sent as separate ints, and nothing here keeps the
        /// current value at or below the maximum.
        /// </summary>
        [ProtoMember(6)]
        public int NewCurrentLifeV;
        [ProtoMember(7)]
        public int NewMaxLifeV;
        [ProtoMember(8)]
        public int Occupation;
        [ProtoMember(9)]
        public int OnlineState;
        [ProtoMember(10)]
        public int PosX;
        [ProtoMember(11)]
        public int PosY;
        [ProtoMember(12)]
        public int RoleID;
        [ProtoMember(13)]
        public string RoleName;
        [ProtoMember(14)]
        public int ServerId;
        [ProtoMember(15)]
        public int VipLv;
        [ProtoMember(16)]
        public int ZhuanZhiLv;
        [ProtoMember(17)]
        public string headIconURL;
        [ProtoMember(18)]
        public string openid;
    }
}
