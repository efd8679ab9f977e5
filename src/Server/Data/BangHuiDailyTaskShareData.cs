/*
 * Protobuf record of one shared task: quality, task and share ids, and the sharing role's level,
 * name, occupation, icon URL and openid.
 */
using System;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiDailyTaskShareData
    {
        [ProtoMember(1)]
        public int Quality;
        [ProtoMember(2)]
        public int ShareByRoleLevel;
        [ProtoMember(3)]
        public string ShareByRoleName;
        [ProtoMember(4)]
        public int ShareByRoleOccupation;
        [ProtoMember(5)]
        public int ShareID;
        /// <summary>
        /// System is imported only for this DateTime, which protobuf-net encodes in its own time
        /// format.
        /// </summary>
        [ProtoMember(6)]
        public DateTime ShareTime;
        [ProtoMember(7)]
        public int TaskID;
        [ProtoMember(8)]
        public string headIconURL;
        [ProtoMember(9)]
        public string openid;
    }
}
