using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HYSYRankData
    {
        [ProtoMember(1)]
        public int MyMaxMultiKill;
        [ProtoMember(2)]
        public List<HYSYRankItemData> RankItems;
    }
}
