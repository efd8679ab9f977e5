/*
 * Summarizes a listed player: role ID, name, level, occupation, combat force, change-life level,
 * VIP level, head icon URL and open ID; m_nRoleName holds a string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SpinsterhoodPlayerData
    {
        [ProtoMember(1)]
        public int VipLv;
        [ProtoMember(2)]
        public string headIconURL;
        [ProtoMember(3)]
        public int m_nChangeLifeLev;
        [ProtoMember(4)]
        public int m_nCombatForce;
        [ProtoMember(5)]
        public int m_nLevel;
        [ProtoMember(6)]
        public int m_nOccupation;
        [ProtoMember(7)]
        public int m_nRoleID;
        [ProtoMember(8)]
        public string m_nRoleName;
        [ProtoMember(9)]
        public string openid;
    }
}
