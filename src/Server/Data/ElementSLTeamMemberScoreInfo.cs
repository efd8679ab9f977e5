/*
 * Protobuf row that gives one RoleId's CurScore and CurStage; ElmentSLTeamScoreInfo carries a list
 * of these rows.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementSLTeamMemberScoreInfo
    {
        [ProtoMember(1)]
        public int CurScore;
        [ProtoMember(2)]
        public int CurStage;
        [ProtoMember(3)]
        public int RoleId;
    }
}
