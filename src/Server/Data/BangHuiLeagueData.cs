/*
 * Protobuf message naming a requesting role, a responding role and an integer league state.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiLeagueData
    {
        [ProtoMember(1)]
        public int lRequestRoleID;
        [ProtoMember(2)]
        public int lResposeRoleID;
        [ProtoMember(3)]
        public int nLeagueState;
    }
}
