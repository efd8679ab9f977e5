/*
 * Protobuf wrapper around a MemberScoreList of ElementSLTeamMemberScoreInfo rows.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElmentSLTeamScoreInfo
    {
        [ProtoMember(1)]
        public List<ElementSLTeamMemberScoreInfo> MemberScoreList;
    }
}
