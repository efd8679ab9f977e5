/*
 * Protobuf config wrapping a map from integer keys to NewYearChargeKingActivityItem entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewYearChargeKingActivityCfg
    {
        [ProtoMember(1)]
        public Dictionary<int, NewYearChargeKingActivityItem> CfgDic;
    }
}
