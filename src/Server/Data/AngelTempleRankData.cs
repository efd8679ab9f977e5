/*
 * Protobuf row for one role's ranking: award amounts as longs, boss max HP, damage as doubles,
 * occupation, rank and role id and name.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AngelTempleRankData
    {
        [ProtoMember(1)]
        public long m_AwardBindDiamonds;
        [ProtoMember(2)]
        public long m_AwardGolds1;
        [ProtoMember(3)]
        public long m_AwardGolds2;
        [ProtoMember(4)]
        public int m_BossMaxHP;
        [ProtoMember(5)]
        public int m_ChangeLifeCount;
        /// <summary>
        /// protobuf-net writes doubles as fixed 64-bit values, so fractional percentages round-trip
        /// without rounding.
        /// </summary>
        [ProtoMember(6)]
        public double m_DamagePercent;
        [ProtoMember(7)]
        public double m_DamageValue;
        [ProtoMember(8)]
        public int m_Occupation;
        [ProtoMember(9)]
        public int m_Rank;
        [ProtoMember(10)]
        public int m_RoleId;
        [ProtoMember(11)]
        public string m_RoleName;
    }
}
