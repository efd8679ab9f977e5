/*
 * Protobuf record of a role's platform privileges: several int levels and types, the role ID, and
 * a picture address and a user ID as strings.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class TencentPrivilegeData
    {
        [ProtoMember(1)]
        public int TencentVedioVip;
        [ProtoMember(2)]
        public int nIOSAndroid;
        [ProtoMember(3)]
        public int nQQVip;
        [ProtoMember(4)]
        public int nQWType;
        [ProtoMember(5)]
        public int nRoleID;
        [ProtoMember(6)]
        public string strPicURL;
        [ProtoMember(7)]
        public string strUserID;
    }
}
