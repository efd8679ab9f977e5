/*
 * Single int type request, laid out like ReqHFActivityData.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ReqNYActivityData
    {
        [ProtoMember(1)]
        public int type;
    }
}
