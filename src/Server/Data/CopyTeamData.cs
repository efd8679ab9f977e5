/*
 * Protobuf description of one team: its leader, FuBen level bounds, member level bounds, match
 * state and the TeamRoles list of CopyTeamMemberData. TeamID is the only long field and every
 * other scalar is a 32-bit int. Tags 1 to 12 follow alphabetical field order, so a new field takes
 * tag 13 or above, because renumbering would change how bytes from existing senders decode.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CopyTeamData
    {
        [ProtoMember(1)]
        public int AutoMatchState;
        [ProtoMember(2)]
        public int FuBenId;
        [ProtoMember(3)]
        public int FuBenMaxLvl;
        [ProtoMember(4)]
        public int FuBenMinLvl;
        [ProtoMember(5)]
        public int LeaderRoleID;
        [ProtoMember(6)]
        public int MaxLvl;
        [ProtoMember(7)]
        public int MemberCount;
        [ProtoMember(8)]
        public int MinLevel;
        [ProtoMember(9)]
        public int MsgType;
        [ProtoMember(10)]
        public long TeamID;
        [ProtoMember(11)]
        public List<CopyTeamMemberData> TeamRoles;
        [ProtoMember(12)]
        public int TeamTargetType;
    }
}
