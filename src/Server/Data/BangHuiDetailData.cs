/*
 * Protobuf detail view of one BangHui: bulletin, id, name, the BZRoleID and BZRoleName pair,
 * status flags, a member list in MgrItemList, money counters, member total and zone fields.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiDetailData
    {
        [ProtoMember(1)]
        public string BHBulletin;
        [ProtoMember(2)]
        public int BHID;
        [ProtoMember(3)]
        public string BHName;
        [ProtoMember(4)]
        public int BZRoleID;
        [ProtoMember(5)]
        public string BZRoleName;
        [ProtoMember(6)]
        public int DailyFuliState;
        [ProtoMember(7)]
        public int IsVerify;
        /// <summary>
        /// Each entry is a full BangHuiMemberData row, nested inside this message.
        /// </summary>
        [ProtoMember(8)]
        public List<BangHuiMemberData> MgrItemList;
        [ProtoMember(9)]
        public bool NormalFenHong;
        [ProtoMember(10)]
        public string PlateformGroup;
        [ProtoMember(11)]
        public int QiLevel;
        [ProtoMember(12)]
        public int ShareMoneyNum;
        [ProtoMember(13)]
        public int ShareStatus;
        /// <summary>
        /// TotalCombatForce is a string here, while BangHuiItemData carries it as an int.
        /// </summary>
        [ProtoMember(14)]
        public string TotalCombatForce;
        [ProtoMember(15)]
        public int TotalMoney;
        [ProtoMember(16)]
        public int TotalNum;
        [ProtoMember(17)]
        public int ZoneID;
        /// <summary>
        /// ZoneSeqIDStr is likewise a string; BangHuiItemData has ZoneSeqID as an int.
        /// </summary>
        [ProtoMember(18)]
        public string ZoneSeqIDStr;
    }
}
