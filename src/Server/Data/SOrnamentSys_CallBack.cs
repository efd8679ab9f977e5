/*
 * Names a role, an nType value and a list of long item database IDs; an empty list and a null one
 * encode to the same bytes.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_CallBack
    {
        [ProtoMember(1)]
        public List<long> listItemDBID;
        [ProtoMember(2)]
        public int nRoleID;
        [ProtoMember(3)]
        public int nType;
    }
}
