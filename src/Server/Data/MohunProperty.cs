/*
 * Protobuf-net trio of costqifu, mohunlevel and vipsale_count, all int.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MohunProperty
    {
        [ProtoMember(1)]
        public int costqifu;
        [ProtoMember(2)]
        public int mohunlevel;
        [ProtoMember(3)]
        public int vipsale_count;
    }
}
