/*
 * Protobuf per-player row: role ID and name, Rank, TotalJiFen, kill and death counts, and
 * MaxKContinuKill.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingOfBattleRealPkItemInforData
    {
        [ProtoMember(1)]
        public int DieSize;
        [ProtoMember(2)]
        public int KillSize;
        [ProtoMember(3)]
        public int MaxKContinuKill;
        [ProtoMember(4)]
        public int Rank;
        [ProtoMember(5)]
        public int RoleId;
        [ProtoMember(6)]
        public string Rolename;
        [ProtoMember(7)]
        public int TotalJiFen;
    }
}
