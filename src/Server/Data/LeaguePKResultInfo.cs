/*
 * Protobuf-net row for one role in the rankList of LeaguePKResult; it adds MaxKillNum and
 * TotalJiFen, so Name moves to tag 5 and Rank to tag 7, and bytes of a LeagueArenaResultInfo
 * parsed as this type misread every field from tag 4 on.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeaguePKResultInfo
    {
        [ProtoMember(1)]
        public string FactionName;
        [ProtoMember(2)]
        public int KillNum;
        [ProtoMember(3)]
        public int KilledNum;
        [ProtoMember(4)]
        public int MaxKillNum;
        [ProtoMember(5)]
        public string Name;
        [ProtoMember(6)]
        public int Occ;
        [ProtoMember(7)]
        public int Rank;
        [ProtoMember(8)]
        public int RoleID;
        [ProtoMember(9)]
        public int TotalJiFen;
        [ProtoMember(10)]
        public int ZhuanShen;
    }
}
