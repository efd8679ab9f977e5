/*
 * Protobuf task record: task ID, detail type, progress and status, all ints.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ZhiXianTaskData
    {
        [ProtoMember(1)]
        public int DeTailType;
        [ProtoMember(2)]
        public int Progress;
        [ProtoMember(3)]
        public int Status;
        [ProtoMember(4)]
        public int TaskId;
    }
}
