/*
 * Protobuf-net role entry with RoleID, OpenID, the name, head icon and announcement strings, and
 * TickID with TickNum; the page, search, support and UI messages all reuse it.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MaiWangJoinRoleData
    {
        [ProtoMember(1)]
        public string AnnounceStr;
        [ProtoMember(2)]
        public string OpenID;
        [ProtoMember(3)]
        public string RoleHeadIconStr;
        [ProtoMember(4)]
        public int RoleID;
        [ProtoMember(5)]
        public string RoleNameStr;
        [ProtoMember(6)]
        public int TickID;
        [ProtoMember(7)]
        public int TickNum;
    }
}
