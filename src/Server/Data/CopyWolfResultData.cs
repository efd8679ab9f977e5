/*
 * Protobuf result that holds an overall Result code and one CopyWolfResultDataInfo row per role,
 * and offers a lookup by role.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CopyWolfResultData
    {
        [ProtoMember(1)]
        public int Result;
        [ProtoMember(2)]
        public List<CopyWolfResultDataInfo> ResultList;
        /// <summary>
        /// Returns the first row whose RoleId equals roleID, so a duplicate RoleId resolves to the
        /// earlier entry; returns null when ResultList is null or has no match.
        /// </summary>
        public CopyWolfResultDataInfo GetDataByRoleID(int roleID)
        {
            return ResultList == null ? null : ResultList.Find(item => item.RoleId == roleID);
        }
    }
}
