/*
 * Protobuf record with long start and end times and two int-to-int maps, ConfirmRoles and
 * DeniedRoles.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewTeamMemberConfirmState
    {
        [ProtoMember(1)]
        public long ConfirmEndTime;
        /// <summary>
        /// Both maps travel as repeated key/value pairs; an empty map may deserialize as null.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, int> ConfirmRoles;
        [ProtoMember(3)]
        public long ConfirmStartTime;
        [ProtoMember(4)]
        public Dictionary<int, int> DeniedRoles;
    }
}
