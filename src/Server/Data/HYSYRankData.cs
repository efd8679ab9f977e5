/*
 * Protobuf ranking with MyMaxMultiKill and a RankItems list whose order gives each role's rank.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HYSYRankData
    {
        [ProtoMember(1)]
        public int MyMaxMultiKill;
        [ProtoMember(2)]
        public List<HYSYRankItemData> RankItems;
        /// <summary>
        /// Returns index plus one, so a role at index 2 gives 3; a null list, or a missing role
        /// where FindIndex returns -1, gives 0.
        /// </summary>
        public int GetRank(int roleID)
        {
            if (RankItems == null)
            {
                return 0;
            }
            int index = RankItems.FindIndex(item => item.RoleID == roleID);
            return index + 1;
        }
    }
}
