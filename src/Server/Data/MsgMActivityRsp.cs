/*
 * Protobuf reply assembling an MActivityData, an MRoleActivity and five integer-keyed maps of
 * achievement items, rank items, goods lists and MsgDataDailyCharge records.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgMActivityRsp
    {
        [ProtoMember(1)]
        public MActivityData m_activity;
        [ProtoMember(2)]
        public Dictionary<int, MsgAchievementItem> m_archiements;
        [ProtoMember(3)]
        public Dictionary<int, MsgRankItem> m_awards;
        [ProtoMember(4)]
        public Dictionary<int, List<GoodsData>> m_awardsGoods;
        /// <summary>
        /// m_dailyCharges and m_mwReturn share the MsgDataDailyCharge value type but travel on
        /// separate tags, 5 and 6.
        /// </summary>
        [ProtoMember(5)]
        public Dictionary<int, MsgDataDailyCharge> m_dailyCharges;
        [ProtoMember(6)]
        public Dictionary<int, MsgDataDailyCharge> m_mwReturn;
        [ProtoMember(7)]
        public MRoleActivity m_roleActivity;
    }
}
