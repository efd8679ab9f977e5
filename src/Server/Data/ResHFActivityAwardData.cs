/*
 * Reply with an int resCode plus type and value fields like ReqHFActivityAwardData, each tag
 * shifted up by one.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResHFActivityAwardData
    {
        [ProtoMember(1)]
        public int resCode;
        [ProtoMember(2)]
        public int type;
        [ProtoMember(3)]
        public int value;
    }
}
