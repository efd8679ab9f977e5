/*
 * Protobuf message carrying experience and money totals, a goods list, and a per-player list of
 * SingleTongGuanData records.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FuBenTongGuanDataForTeam
    {
        [ProtoMember(1)]
        public long nAddExp;
        [ProtoMember(2)]
        public long nAddMoney;
        [ProtoMember(3)]
        public List<GoodsData> pGoodsList;
        [ProtoMember(4)]
        public List<SingleTongGuanData> pPlayerTongGuanDataList;
    }
}
