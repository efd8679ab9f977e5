/*
 * Protobuf-net page of MaiWangJoinRoleData entries with CurPage and JoinNum; the list of an empty
 * page arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MaiWangPageData
    {
        [ProtoMember(1)]
        public int CurPage;
        [ProtoMember(2)]
        public int JoinNum;
        [ProtoMember(3)]
        public List<MaiWangJoinRoleData> RoleDatas;
    }
}
