/*
 * Reply giving a MallID together with two int buy counts, RoleBuyTimes and TotalBuyTimes.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RespondBuyMSBusinessmanItem
    {
        [ProtoMember(1)]
        public int MallID;
        [ProtoMember(2)]
        public int RoleBuyTimes;
        [ProtoMember(3)]
        public int TotalBuyTimes;
    }
}
