using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DailyZhiGouGiftInfoList
    {
        [ProtoMember(1)]
        public List<int> giftList;
        [ProtoMember(2)]
        public bool haveGetFreeGift;
    }
}
