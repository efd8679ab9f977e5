/*
 * Protobuf map summary with HistoryLDType, a KFLDKingInfo and an int-keyed dictionary of
 * KFLDMapItem entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDMapSimpleData
    {
        [ProtoMember(1)]
        public int HistoryLDType;
        [ProtoMember(2)]
        public KFLDKingInfo KingInfo;
        [ProtoMember(3)]
        public Dictionary<int, KFLDMapItem> MapItemInfos;
    }
}
