/*
 * Protobuf reply that gives an errorCode, the long dbid and its awakeLevel.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class EquipAwakeResultProto
    {
        [ProtoMember(1)]
        public int awakeLevel;
        [ProtoMember(2)]
        public long dbid;
        [ProtoMember(3)]
        public int errorCode;
    }
}
