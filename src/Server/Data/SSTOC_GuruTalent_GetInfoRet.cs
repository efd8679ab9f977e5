/*
 * Reports a role's talent state: per-skill details, stored long experience, total points and
 * points used; the clear-points and add-point replies both nest it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SSTOC_GuruTalent_GetInfoRet
    {
        [ProtoMember(1)]
        public List<Server.Data.GuruTalent_TalentSkillInfo> DetailInfo;
        [ProtoMember(2)]
        public long nExpInGuruTalentSys;
        [ProtoMember(3)]
        public int nTotalPoint;
        [ProtoMember(4)]
        public int nUsedPoint;
    }
}
