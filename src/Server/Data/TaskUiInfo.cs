/*
 * Protobuf bundle of a login task state and a task day. It also holds three maps keyed by int:
 * TaskItem configs, TaskStateValue progress, and daily item strings.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class TaskUiInfo
    {
        [ProtoMember(1)]
        public int LoginTaskState;
        [ProtoMember(2)]
        public Dictionary<int, TaskItem> TaskConfig;
        [ProtoMember(3)]
        public int TaskDay;
        [ProtoMember(4)]
        public Dictionary<int, TaskStateValue> TaskValue;
        [ProtoMember(5)]
        public Dictionary<int, string> dailyItems;
    }
}
