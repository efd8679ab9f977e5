/*
 * Protobuf reply that groups a TargetType with a list of CopyTeamData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CopySearchTeamData
    {
        [ProtoMember(1)]
        public int TargetType;
        [ProtoMember(2)]
        public List<CopyTeamData> TeamDataList;
    }
}
