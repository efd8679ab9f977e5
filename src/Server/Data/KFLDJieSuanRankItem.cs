/*
 * Protobuf row with role ID and name, BHName, server ID, Rank, and kill and killed counts,
 * matching KFLDJieSuanData's per-player counts but under different tags.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDJieSuanRankItem
    {
        [ProtoMember(1)]
        public string BHName;
        [ProtoMember(2)]
        public int KillNum;
        [ProtoMember(3)]
        public int KilledNum;
        [ProtoMember(4)]
        public int Rank;
        [ProtoMember(5)]
        public int RoleID;
        [ProtoMember(6)]
        public string RoleName;
        [ProtoMember(7)]
        public int ServerID;
    }
}
