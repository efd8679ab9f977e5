/*
 * Protobuf-net UI state with the ints JoinNum, SeasonNum, Stage and LastTime, the king as both a
 * MaiWangJoinRoleData and a RoleData4Selector, a SupportRoleIDs list, and TickID. A nested king
 * message that is absent arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MaiWangUIInfoData
    {
        [ProtoMember(1)]
        public int JoinNum;
        [ProtoMember(2)]
        public MaiWangJoinRoleData KingData;
        [ProtoMember(3)]
        public RoleData4Selector KingRoleData;
        [ProtoMember(4)]
        public int LastTime;
        [ProtoMember(5)]
        public int SeasonNum;
        [ProtoMember(6)]
        public int Stage;
        [ProtoMember(7)]
        public List<int> SupportRoleIDs;
        [ProtoMember(8)]
        public int TickID;
    }
}
