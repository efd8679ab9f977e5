/*
 * Protobuf message pairing a talent skill ID with its point count.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GuruTalent_TalentSkillInfo
    {
        [ProtoMember(1)]
        public int nPoint;
        [ProtoMember(2)]
        public int nTalentSkillID;
    }
}
