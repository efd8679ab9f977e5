/*
 * Returns the talent-system experience and total points, both as integers, after experience is put
 * in.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SSTOC_GuruTalent_InputExpRet
    {
        [ProtoMember(1)]
        public int nExpInGuruTalentSys;
        [ProtoMember(2)]
        public int nTotalPoint;
    }
}
