/*
 * Protobuf record of activity and award start and end times, all held as strings with no parsing
 * here.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewZoneAwardTime
    {
        [ProtoMember(1)]
        public string ActivityEndTime;
        [ProtoMember(2)]
        public string ActivityStartTime;
        [ProtoMember(3)]
        public string AwardEndTime;
        [ProtoMember(4)]
        public string AwardStartTime;
    }
}
