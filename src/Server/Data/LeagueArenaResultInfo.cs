/*
 * Protobuf-net row for one role in the rankList of LeagueArenaResult, with faction name, KillNum
 * and KilledNum, Rank, RoleID, Occ and ZhuanShen; a zero count is not written and reads back as
 * zero.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeagueArenaResultInfo
    {
        [ProtoMember(1)]
        public string FactionName;
        [ProtoMember(2)]
        public int KillNum;
        [ProtoMember(3)]
        public int KilledNum;
        [ProtoMember(4)]
        public string Name;
        [ProtoMember(5)]
        public int Occ;
        [ProtoMember(6)]
        public int Rank;
        [ProtoMember(7)]
        public int RoleID;
        [ProtoMember(8)]
        public int ZhuanShen;
    }
}
