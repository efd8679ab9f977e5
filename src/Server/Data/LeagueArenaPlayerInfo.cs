/*
 * Protobuf-net snapshot of a role's league arena battle, victory and streak counts and Score, with
 * an IsInMatching flag and a list of LeagueArenaPlayerAward entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeagueArenaPlayerInfo
    {
        [ProtoMember(1)]
        public int BattleNum;
        [ProtoMember(2)]
        public int ConVictoryNum;
        [ProtoMember(3)]
        public int Score;
        [ProtoMember(4)]
        public int VictoryNum;
        [ProtoMember(5)]
        public bool IsInMatching;
        /// <summary>
        /// An empty list writes nothing, so it arrives as null.
        /// </summary>
        [ProtoMember(6)]
        public List<LeagueArenaPlayerAward> PlayerAward;
    }
}
