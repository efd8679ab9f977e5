/*
 * Request message carrying a single int ID under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ReqOne
    {
        [ProtoMember(1)]
        public int ID;
    }
}
