/*
 * Protobuf wrapper that bundles every DailyZhiGouGiftInfo stage with a single haveGetFreeGift
 * flag.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DailyZhiGouGiftInfoList
    {
        [ProtoMember(1)]
        public List<DailyZhiGouGiftInfo> giftList;
        [ProtoMember(2)]
        public bool haveGetFreeGift;
    }
}
