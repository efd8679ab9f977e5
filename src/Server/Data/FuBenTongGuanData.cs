/*
 * Protobuf completion summary with FuBenID and MapCode, award amounts, kill, death and time scores
 * with their maxima, TotalScore, UsedSecs, a GoodsIDList and an nState list, under tags 1 to 22.
 * TotalScore is its own field, and nothing here computes it from KillScore, DieScore and
 * TimeScore.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FuBenTongGuanData
    {
        [ProtoMember(1)]
        public int AwardBangGong;
        [ProtoMember(2)]
        public int AwardExp;
        [ProtoMember(3)]
        public int AwardJinBi;
        [ProtoMember(4)]
        public int AwardLingLi;
        [ProtoMember(5)]
        public int AwardRate;
        [ProtoMember(6)]
        public int AwardZhanGong;
        [ProtoMember(7)]
        public int DieCount;
        [ProtoMember(8)]
        public int DieScore;
        [ProtoMember(9)]
        public int DisplayFirstAward;
        [ProtoMember(10)]
        public int FuBenID;
        [ProtoMember(11)]
        public List<int> GoodsIDList;
        [ProtoMember(12)]
        public int KillNum;
        [ProtoMember(13)]
        public int KillScore;
        [ProtoMember(14)]
        public int MapCode;
        /// <summary>
        /// MaxDieScore, MaxKillScore and MaxTimeScore are sent separately from their scores, and no
        /// bound is enforced between them here.
        /// </summary>
        [ProtoMember(15)]
        public int MaxDieScore;
        [ProtoMember(16)]
        public int MaxKillScore;
        [ProtoMember(17)]
        public int MaxTimeScore;
        [ProtoMember(18)]
        public int ResultMark;
        [ProtoMember(19)]
        public int TimeScore;
        [ProtoMember(20)]
        public int TotalScore;
        [ProtoMember(21)]
        public int UsedSecs;
        /// <summary>
        /// nState has the same name and type as FuBenTargetData's list but uses tag 22 here and tag
        /// 1 there.
        /// </summary>
        [ProtoMember(22)]
        public List<int> nState;
    }
}
