/*
 * Carries the requesting role and user ids, a list of QWUnit entries and five openid lists, with
 * read-only helpers that query them by openid. Each helper treats a null list as empty, since
 * protobuf-net can leave an empty list null after deserialization.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QWSendList
    {
        [ProtoMember(1)]
        public int nRequestRoleID;
        [ProtoMember(2)]
        public string nRequestUserID;
        [ProtoMember(3)]
        public List<QWUnit> sendUnits;
        [ProtoMember(4)]
        public List<string> onlineOpenids;
        [ProtoMember(5)]
        public List<string> lunchFromCenterOpenids;
        [ProtoMember(6)]
        public List<string> vipOpenids;
        [ProtoMember(7)]
        public List<string> superVipOpenids;
        [ProtoMember(8)]
        public List<string> tencentVideoVipOpenids;
        public QWUnit GetSendUnit(string openid)
        {
            // Returns the first unit whose uid equals openid under ordinal, case-sensitive
            // comparison, or null when there is no match or the list is null.
            return sendUnits == null ? null : sendUnits.Find(unit => unit.uid == openid);
        }
        /// <summary>
        /// Each membership test is a linear Contains using ordinal string equality, so "AbC" does
        /// not match "abc".
        /// </summary>
        public bool IsOnline(string openid)
        {
            return onlineOpenids != null && onlineOpenids.Contains(openid);
        }
        public bool IsLunchFromCenter(string openid)
        {
            return lunchFromCenterOpenids != null && lunchFromCenterOpenids.Contains(openid);
        }
        public bool IsVIP(string openid)
        {
            return vipOpenids != null && vipOpenids.Contains(openid);
        }
        public bool IsSuperVIP(string openid)
        {
            return superVipOpenids != null && superVipOpenids.Contains(openid);
        }
        public bool IsTencentVedioVIP(string openid)
        {
            return tencentVideoVipOpenids != null && tencentVideoVipOpenids.Contains(openid);
        }
    }
}
