/*
 * Protobuf per-player result record: role, guild and open-ID strings, level, occupation, side,
 * nPaiMing, points and death count, plus three flags for first attacker, last attacker and MVP.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class IronBloodResult
    {
        [ProtoMember(1)]
        public int Level;
        [ProtoMember(2)]
        public int Occupation;
        [ProtoMember(3)]
        public bool bIsFirstAttacker;
        [ProtoMember(4)]
        public bool bIsLastAttacker;
        [ProtoMember(5)]
        public bool bIsMVP;
        [ProtoMember(6)]
        public string headIconURL;
        [ProtoMember(7)]
        public int nDeadCount;
        /// <summary>
        /// nKilledMonsterCount is a string, not an int, despite the n prefix, so it must be parsed
        /// before any arithmetic.
        /// </summary>
        [ProtoMember(8)]
        public string nKilledMonsterCount;
        [ProtoMember(9)]
        public int nPaiMing;
        [ProtoMember(10)]
        public int nPlayerSide;
        [ProtoMember(11)]
        public int nRoleID;
        [ProtoMember(12)]
        public int nSelfPoint;
        [ProtoMember(13)]
        public string openid;
        [ProtoMember(14)]
        public string strGuildName;
        [ProtoMember(15)]
        public string strRoleName;
    }
}
