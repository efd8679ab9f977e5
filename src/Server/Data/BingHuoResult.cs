/*
 * Protobuf row for one role's result: killed monster count, nPaiMing, side, role id, own points,
 * guild name and role name.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BingHuoResult
    {
        [ProtoMember(1)]
        public int nKilledMonsterCount;
        [ProtoMember(2)]
        public int nPaiMing;
        [ProtoMember(3)]
        public int nPlayerSide;
        [ProtoMember(4)]
        public int nRoleID;
        [ProtoMember(5)]
        public int nSelfPoint;
        [ProtoMember(6)]
        public string strGuildName;
        [ProtoMember(7)]
        public string strRoleName;
    }
}
