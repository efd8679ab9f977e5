/*
 * Protobuf reply pairing a TreasureRankAwardItem list with a list of PaiHangItemData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgGodTreasureRankAwarddRsp
    {
        [ProtoMember(1)]
        public List<TreasureRankAwardItem> m_awardList;
        [ProtoMember(2)]
        public List<PaiHangItemData> m_rankList;
    }
}
