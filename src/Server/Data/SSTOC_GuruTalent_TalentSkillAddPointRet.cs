/*
 * Returns the refreshed talent snapshot along with the skill ID that received points.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SSTOC_GuruTalent_TalentSkillAddPointRet
    {
        [ProtoMember(1)]
        public SSTOC_GuruTalent_GetInfoRet GuruTalentInfo;
        [ProtoMember(2)]
        public int nSkillID;
    }
}
