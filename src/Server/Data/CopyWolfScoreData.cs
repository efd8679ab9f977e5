/*
 * Protobuf progress snapshot with EndTime as a long, current and maximum fort life, the Wave
 * number and a RoleMonsterScore map keyed by int.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CopyWolfScoreData
    {
        [ProtoMember(1)]
        public long EndTime;
        [ProtoMember(2)]
        public int FortLifeMax;
        /// <summary>
        /// FortLifeNow and FortLifeMax are independent ints, and nothing here clamps one against
        /// the other.
        /// </summary>
        [ProtoMember(3)]
        public int FortLifeNow;
        [ProtoMember(4)]
        public Dictionary<int, int> RoleMonsterScore;
        [ProtoMember(5)]
        public int Wave;
    }
}
