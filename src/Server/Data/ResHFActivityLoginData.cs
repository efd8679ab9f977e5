/*
 * Reply message holding an int dayIndex, an int result code and an int value.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResHFActivityLoginData
    {
        [ProtoMember(1)]
        public int dayIndex;
        [ProtoMember(2)]
        public int resCode;
        [ProtoMember(3)]
        public int value;
    }
}
