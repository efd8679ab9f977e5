/*
 * Protobuf record of four date bounds kept as strings; this class does no parsing.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewYearOpenTime
    {
        [ProtoMember(1)]
        public string awardFromDate;
        [ProtoMember(2)]
        public string awardToDate;
        [ProtoMember(3)]
        public string fromDate;
        [ProtoMember(4)]
        public string toDate;
    }
}
