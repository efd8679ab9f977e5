/*
 * Protobuf-net wrapper for a SearchRoleData list; an empty list arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ListRolesData
    {
        [ProtoMember(1)]
        public List<SearchRoleData> SearchRoleDataList;
    }
}
