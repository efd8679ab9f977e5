/*
 * One list entry pairing an int id with an int state.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResHFActivityTotalConsumInfo
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int state;
    }
}
