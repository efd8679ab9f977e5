/*
 * Protobuf pair of an int state and an int value.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class TaskStateValue
    {
        [ProtoMember(1)]
        public int state;
        [ProtoMember(2)]
        public int value;
    }
}
