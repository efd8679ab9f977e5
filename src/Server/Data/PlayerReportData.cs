/*
 * Protobuf record naming a target role by id, name and server, with ChatMsg and Content strings.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class PlayerReportData
    {
        [ProtoMember(1)]
        public string ChatMsg;
        [ProtoMember(2)]
        public string Content;
        [ProtoMember(3)]
        public int TargetRoleID;
        [ProtoMember(4)]
        public string TargetRoleName;
        [ProtoMember(5)]
        public int TargetServerID;
        /// <summary>
        /// Types is a list, so one record can carry several integer type codes.
        /// </summary>
        [ProtoMember(6)]
        public List<int> Types;
    }
}
