/*
 * Protobuf subset of BufferData; the tag numbers differ, so their bytes are not interchangeable.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BufferDataMini
    {
        [ProtoMember(1)]
        public int BufferID;
        [ProtoMember(2)]
        public int BufferVal;
        [ProtoMember(3)]
        public long StartTime;
    }
}
