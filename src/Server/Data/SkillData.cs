/*
 * Describes one skill record: database ID, skill ID, related skill ID, level, use count, and
 * wake-up experience and level.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SkillData
    {
        [ProtoMember(1)]
        public int DbID;
        [ProtoMember(2)]
        public int RelateSkillID;
        [ProtoMember(3)]
        public int SkillID;
        [ProtoMember(4)]
        public int SkillLevel;
        [ProtoMember(5)]
        public int UsedNum;
        [ProtoMember(6)]
        public int WakeUpExp;
        [ProtoMember(7)]
        public int WakeUpLev;
    }
}
