/*
 * Names a role, a talent skill ID and the number of points to add to it.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCTOS_GuruTalent_TalentSkillAddPoint
    {
        [ProtoMember(1)]
        public int nAddPoint;
        [ProtoMember(2)]
        public int nRoleID;
        [ProtoMember(3)]
        public int nTalentSkillID;
    }
}
