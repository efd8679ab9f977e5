/*
 * Protobuf message holding blue and red lists of KingOfBattleRealPkItemInforData rows under tags 1
 * and 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingOfBattleRealPkInforData
    {
        [ProtoMember(1)]
        public List<KingOfBattleRealPkItemInforData> listBlueData;
        [ProtoMember(2)]
        public List<KingOfBattleRealPkItemInforData> listRedData;
    }
}
