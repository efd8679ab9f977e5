/*
 * Protobuf task entry: an int condition value, a description, a goods string and an int Link.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class TaskItem
    {
        [ProtoMember(1)]
        public int ConditionValue;
        [ProtoMember(2)]
        public string Description;
        [ProtoMember(3)]
        public string Goods;
        [ProtoMember(4)]
        public int Link;
    }
}
