/*
 * Damage record holding an int Damage, a role id and a name, plus an int flag list that decodes as
 * null when empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RoleDamage
    {
        [ProtoMember(1)]
        public int Damage;
        [ProtoMember(2)]
        public List<int> FlagList;
        [ProtoMember(3)]
        public int RoleID;
        [ProtoMember(4)]
        public string RoleName;
    }
}
