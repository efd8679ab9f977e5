/*
 * Records a role's ID, name, level, strZhanMengName and killed-monster count for one entry.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SingleTongGuanData
    {
        [ProtoMember(1)]
        public int nKilledMonsterCount;
        [ProtoMember(2)]
        public int nLevel;
        [ProtoMember(3)]
        public int nRoleID;
        [ProtoMember(4)]
        public string strRoleName;
        [ProtoMember(5)]
        public string strZhanMengName;
    }
}
