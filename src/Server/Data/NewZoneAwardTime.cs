using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewZoneAwardTime
    {
        [ProtoMember(1)]
        public long ActivityEndTime;
        [ProtoMember(2)]
        public long ActivityStartTime;
        [ProtoMember(3)]
        public long AwardEndTime;
        [ProtoMember(4)]
        public long AwardStartTime;
    }
}
