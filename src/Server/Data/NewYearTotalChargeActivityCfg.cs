/*
 * Protobuf config holding a map from integer keys to NewYearTotalChargeActivityItem entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewYearTotalChargeActivityCfg
    {
        [ProtoMember(1)]
        public Dictionary<int, NewYearTotalChargeActivityItem> newYearTotalChargeDic;
    }
}
