/*
 * Protobuf buffer record: id, seconds, type and value as ints, plus a long StartTime.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BufferData
    {
        [ProtoMember(1)]
        public int BufferID;
        [ProtoMember(2)]
        public int BufferSecs;
        [ProtoMember(3)]
        public int BufferType;
        [ProtoMember(4)]
        public int BufferVal;
        [ProtoMember(5)]
        public long StartTime;
    }
}
