/*
 * Protobuf battle result: result type, an int success flag, goods rewards keyed by int, brave, exp
 * and money awards, each side's points, and one IronBloodResult per role.
 */
using System.Collections.Generic;
using ProtoBuf;
using Server.Data;

namespace Share.Protocol
{
    [ProtoContract]
    public class IronBloodResultData
    {
        [ProtoMember(1)]
        public int BattleResultType;
        [ProtoMember(2)]
        public int bSucceed;
        [ProtoMember(3)]
        public Dictionary<int, int> dicGoods;
        [ProtoMember(4)]
        public int nBraveAward;
        [ProtoMember(5)]
        public int nExpAward;
        [ProtoMember(6)]
        public int nFireSidePoint;
        [ProtoMember(7)]
        public int nIceSidePoint;
        [ProtoMember(8)]
        public int nMoneyAward;
        [ProtoMember(9)]
        public List<IronBloodResult> pIronBloodResultList;
        /// <summary>
        /// Returns the first entry with a matching nRoleID, or null when the list is null or no
        /// entry matches.
        /// </summary>
        public IronBloodResult GetBattleResultByRoleID(int roleID)
        {
            return pIronBloodResultList == null ? null : pIronBloodResultList.Find(item => item.nRoleID == roleID);
        }
    }
}
