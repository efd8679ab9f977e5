/*
 * Carries a skill ID with its level and use count as a protobuf message.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCSkillLevelUp
    {
        [ProtoMember(1)]
        public int SkillID;
        [ProtoMember(2)]
        public int SkillLevel;
        [ProtoMember(3)]
        public int SkillUsedNum;
    }
}
