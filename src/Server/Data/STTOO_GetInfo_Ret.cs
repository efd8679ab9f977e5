/*
 * Reports dig status: whether a free dig is available, the wait until the next one, and a score
 * multiplier with its enable flag and Unix-timestamp start and end.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class STTOO_GetInfo_Ret
    {
        [ProtoMember(1)]
        public bool bHaveFreeOneDigChance;
        [ProtoMember(2)]
        public bool bMultipScore_Enable;
        [ProtoMember(3)]
        public double fMultipValue;
        [ProtoMember(4)]
        public long nMultipScroe_UnixStamp_EndTime;
        [ProtoMember(5)]
        public long nMultipScroe_UnixStamp_StartTime;
        [ProtoMember(6)]
        public long nTimeToNextFreeChance;
    }
}
