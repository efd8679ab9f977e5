/*
 * Protobuf message carrying an ItemID and a RID, both integers.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BuffDataDelete
    {
        [ProtoMember(1)]
        public int ItemID;
        [ProtoMember(2)]
        public int RID;
    }
}
