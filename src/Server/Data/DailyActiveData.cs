/*
 * Protobuf message that pairs claimed award IDs with per-item progress entries; both lists start
 * empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DailyActiveData
    {
        /// <summary>
        /// Because this list is created here, callers can add to it without a null check, and
        /// protobuf-net appends received items to it.
        /// </summary>
        [ProtoMember(1)]
        public List<int> HadGotAwardID = new List<int>();
        [ProtoMember(2)]
        public List<DailyActiveItemData> ItemDatas = new List<DailyActiveItemData>();
    }
}
