/*
 * Protobuf record of one role's values: HP, level, combat force, map and instance, position,
 * online state, VIP and ZhuanZhiLv.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewTeamMemberChangeValus
    {
        [ProtoMember(1)]
        public int CombatForce;
        [ProtoMember(2)]
        public int ElementGuardGoodsId;
        [ProtoMember(3)]
        public int Lvl;
        [ProtoMember(4)]
        public int MapCode;
        [ProtoMember(5)]
        public int MapInstaceID;
        /// <summary>
        /// NewCurHP and NewMaxHP travel as two separate ints on tags 6 and 7.
        /// </summary>
        [ProtoMember(6)]
        public int NewCurHP;
        [ProtoMember(7)]
        public int NewMaxHP;
        [ProtoMember(8)]
        public int OnlineState;
        [ProtoMember(9)]
        public int PosX;
        [ProtoMember(10)]
        public int PosY;
        [ProtoMember(11)]
        public int RoleID;
        [ProtoMember(12)]
        public int VipLv;
        [ProtoMember(13)]
        public int ZhuanZhiLv;
    }
}
