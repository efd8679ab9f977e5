/*
 * Protobuf message that places one MonsterID at the integer coordinates PosX and PosY.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CopyMonsterPos
    {
        [ProtoMember(1)]
        public int MonsterID;
        [ProtoMember(2)]
        public int PosX;
        [ProtoMember(3)]
        public int PosY;
    }
}
