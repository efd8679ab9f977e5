/*
 * Protobuf-net record of one ranked role with Name, Occ, Point, Rank, RoleId and ZhuanShen; tags 1
 * to 6 fix the wire layout, so renumbering them breaks existing peers.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeagueArenaMuBiaoItem
    {
        [ProtoMember(1)]
        public string Name;
        [ProtoMember(2)]
        public int Occ;
        [ProtoMember(3)]
        public int Point;
        [ProtoMember(4)]
        public int Rank;
        [ProtoMember(5)]
        public int RoleId;
        [ProtoMember(6)]
        public int ZhuanShen;
    }
}
