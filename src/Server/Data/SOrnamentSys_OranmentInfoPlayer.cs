/*
 * Holds a role's hole list and an error code, plus a lookup by hole number.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_OranmentInfoPlayer
    {
        [ProtoMember(1)]
        public List<SOrnamentSys_HoleInfo> listHoleInfo;
        [ProtoMember(2)]
        public int nErrCode;
        /// <summary>
        /// Matches nIndex, not list position: with entries whose nIndex is 3 then 1, index 1
        /// returns the second; no list or no match gives null.
        /// </summary>
        public SOrnamentSys_HoleInfo GetHoleInfoByIdx(int index)
        {
            return listHoleInfo == null ? null : listHoleInfo.Find(item => item.nIndex == index);
        }
    }
}
