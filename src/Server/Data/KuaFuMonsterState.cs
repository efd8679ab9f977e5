/*
 * Protobuf entry with map code, monster ID, integer MonsterState, and X and Y position.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KuaFuMonsterState
    {
        [ProtoMember(1)]
        public int MapCode;
        [ProtoMember(2)]
        public int MonsterID;
        [ProtoMember(3)]
        public int MonsterState;
        [ProtoMember(4)]
        public int MonsterX;
        [ProtoMember(5)]
        public int MonsterY;
    }
}
