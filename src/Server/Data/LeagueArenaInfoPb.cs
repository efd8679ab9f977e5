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
    }
}
