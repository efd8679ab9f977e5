using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GuruTalent_TalentSkillInfo
    {
    }
}
