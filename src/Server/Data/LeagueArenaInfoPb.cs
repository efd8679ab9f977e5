/*
 * Protobuf arena summary with BangHui and player score lists, a PlayerInfo, and top-level Rank and
 * Score, plus two lookups that read a stored Rank by name.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeagueArenaInfoPb
    {
        [ProtoMember(1)]
        public List<LeagueArenaBangHuiInfo> BangHuiInfoList;
        [ProtoMember(2)]
        public LeagueArenaPlayerInfo PlayerInfo;
        [ProtoMember(3)]
        public List<LeagueArenaPlayerScoreItem> PlayerScoreRankList;
        [ProtoMember(4)]
        public int Rank;
        [ProtoMember(5)]
        public int Score;
        /// <summary>
        /// Returns the Rank field of the first entry whose BangHuiName equals the argument by
        /// ordinal string ==, or 0 for a null list or no match; unlike HYSYRankData, list position
        /// is ignored.
        /// </summary>
        public int GetBangHuiRank(string bangHuiName)
        {
            LeagueArenaBangHuiInfo info = BangHuiInfoList == null ? null : BangHuiInfoList.Find(item => item.BangHuiName == bangHuiName);
            return info == null ? 0 : info.Rank;
        }
        /// <summary>
        /// Same rule for PlayerScoreRankList matched on Name, so duplicate names resolve to the
        /// first entry.
        /// </summary>
        public int GetPlayerRank(string roleName)
        {
            LeagueArenaPlayerScoreItem item = PlayerScoreRankList == null ? null : PlayerScoreRankList.Find(x => x.Name == roleName);
            return item == null ? 0 : item.Rank;
        }
    }
}
