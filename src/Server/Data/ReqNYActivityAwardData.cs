/*
 * Same two-int layout as ReqHFActivityAwardData, but a separate message type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ReqNYActivityAwardData
    {
        [ProtoMember(1)]
        public int type;
        [ProtoMember(2)]
        public int value;
    }
}
