/*
 * Protobuf message wrapping a data list of KuaFuMonsterState entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KuaFuMonsterStateList
    {
        [ProtoMember(1)]
        public List<KuaFuMonsterState> data;
    }
}
