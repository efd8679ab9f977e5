/*
 * Protobuf message wrapping a list of KingOfBattleActiveMonster entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingOfBattleAllActiveMonster
    {
        [ProtoMember(1)]
        public List<KingOfBattleActiveMonster> listMonster;
    }
}
