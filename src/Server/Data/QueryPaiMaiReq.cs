/*
 * Request message whose only payload is an int Index under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QueryPaiMaiReq
    {
        [ProtoMember(1)]
        public int Index;
    }
}
