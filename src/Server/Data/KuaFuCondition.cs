/*
 * Protobuf condition set: ConditionRoleCount with a flag for whether it is enough, long open and
 * close times, an operations-open flag, MyZhiXianTaskFinish and an OriginalServerID list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KuaFuCondition
    {
        [ProtoMember(1)]
        public int ConditionRoleCount;
        [ProtoMember(2)]
        public bool ConditionRoleCountEnough;
        [ProtoMember(3)]
        public long KuaFuCloseTime;
        [ProtoMember(4)]
        public long KuaFuOpenTime;
        [ProtoMember(5)]
        public int MyZhiXianTaskFinish;
        [ProtoMember(6)]
        public bool OperationsKuaFuIsOpen;
        [ProtoMember(7)]
        public List<int> OriginalServerID;
    }
}
