/*
 * Protobuf message nesting one BuffData together with an integer RID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BuffDataUpdate
    {
        [ProtoMember(1)]
        public BuffData BuffData;
        [ProtoMember(2)]
        public int RID;
    }
}
