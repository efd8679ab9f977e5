using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewYearOpenTime
    {
        [ProtoMember(1)]
        public int awardFromDate;
        [ProtoMember(2)]
        public int awardToDate;
        [ProtoMember(3)]
        public string fromDate;
        [ProtoMember(4)]
        public string toDate;
    }
}
