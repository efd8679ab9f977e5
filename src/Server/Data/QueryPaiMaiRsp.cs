using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    /// <summary>
    /// The answer to QueryPaiMaiReq: a page of the guild auction's lots, the role's dividend of the auctions, the page and
    /// the pages in all, as FightTeamAuctionLogic.setAllData takes them.
    /// </summary>
    [ProtoContract]
    public class QueryPaiMaiRsp
    {
        [ProtoMember(1)]
        public List<BangHuiPaiMaiItemUIInfo> Items;
        [ProtoMember(2)]
        public int FenHongMoney;
        [ProtoMember(3)]
        public int Index;
        [ProtoMember(4)]
        public int TotalPage;
    }
}
