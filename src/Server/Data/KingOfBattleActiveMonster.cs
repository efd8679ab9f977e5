/*
 * Protobuf entry with a monster ID and its X and Y position.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingOfBattleActiveMonster
    {
        [ProtoMember(1)]
        public int MonsterID;
        [ProtoMember(2)]
        public int X;
        [ProtoMember(3)]
        public int Y;
    }
}
