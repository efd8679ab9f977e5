using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResHFActivityTotalConsumInfo
    {
        [ProtoMember(1)]
        public int state;
    }
}
