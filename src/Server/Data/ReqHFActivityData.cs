/*
 * Request message carrying only an int type under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ReqHFActivityData
    {
        [ProtoMember(1)]
        public int type;
    }
}
