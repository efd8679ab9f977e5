/*
 * Protobuf message holding only the MaxHpBlue and MaxHpRed integers.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingOfBattleNameData
    {
        [ProtoMember(1)]
        public int MaxHpBlue;
        [ProtoMember(2)]
        public int MaxHpRed;
    }
}
