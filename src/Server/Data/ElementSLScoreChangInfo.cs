/*
 * Protobuf score update for RoleId that carries the AddScore amount next to CurScore and CurStage,
 * along with a SourceRoleId.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementSLScoreChangInfo
    {
        [ProtoMember(1)]
        public int AddScore;
        [ProtoMember(2)]
        public int CurScore;
        [ProtoMember(3)]
        public int CurStage;
        [ProtoMember(4)]
        public int RoleId;
        [ProtoMember(5)]
        public int SourceRoleId;
    }
}
