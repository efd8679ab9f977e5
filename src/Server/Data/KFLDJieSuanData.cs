/*
 * Protobuf message combining per-player figures (AddBangGong, AddBindZuan, added goods, kill and
 * killed counts, Rank, ServerID) with LingDiId, Win, WinBangHuiName and a JieSuanRank list of
 * KFLDJieSuanRankItem rows.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDJieSuanData
    {
        [ProtoMember(1)]
        public int AddBangGong;
        [ProtoMember(2)]
        public int AddBindZuan;
        [ProtoMember(3)]
        public List<GoodsData> AddGoods;
        [ProtoMember(4)]
        public List<KFLDJieSuanRankItem> JieSuanRank;
        [ProtoMember(5)]
        public int KillNum;
        [ProtoMember(6)]
        public int KilledNum;
        [ProtoMember(7)]
        public int LingDiId;
        [ProtoMember(8)]
        public int Rank;
        [ProtoMember(9)]
        public int ServerID;
        [ProtoMember(10)]
        public int Win;
        [ProtoMember(11)]
        public string WinBangHuiName;
    }
}
