/*
 * Protobuf per-player result: identity fields (role ID, name, occupation, server, ZhuanZhiLv, open
 * ID, head icon URL), award amounts, and battle figures such as deaths, kills, points and
 * first-win and result codes.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HYSYResultInfo
    {
        [ProtoMember(1)]
        public int nAwardExp;
        /// <summary>
        /// Goods awards as an int-to-int dictionary; the field starts null and nothing in this
        /// class creates it.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, int> nAwardGoods;
        [ProtoMember(3)]
        public int nAwardShengWang;
        [ProtoMember(4)]
        public int nDeadCount;
        [ProtoMember(5)]
        public int nFirstWin;
        [ProtoMember(6)]
        public string nHeadIconURL;
        /// <summary>
        /// nKillCount is a string despite the n prefix, unlike the integer nDeadCount, so it needs
        /// parsing before any arithmetic.
        /// </summary>
        [ProtoMember(7)]
        public string nKillCount;
        [ProtoMember(8)]
        public int nOccupation;
        [ProtoMember(9)]
        public string nOpenID;
        [ProtoMember(10)]
        public int nResult;
        [ProtoMember(11)]
        public int nRoleID;
        [ProtoMember(12)]
        public int nSelfPoint;
        [ProtoMember(13)]
        public int nServerId;
        [ProtoMember(14)]
        public string nStrRoleName;
        [ProtoMember(15)]
        public int nZhuanZhiLv;
    }
}
