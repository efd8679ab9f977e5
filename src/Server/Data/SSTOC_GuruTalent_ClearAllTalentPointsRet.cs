/*
 * Wraps the full talent snapshot sent back after all points are cleared.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SSTOC_GuruTalent_ClearAllTalentPointsRet
    {
        [ProtoMember(1)]
        public SSTOC_GuruTalent_GetInfoRet GuruTalentInfo;
    }
}
