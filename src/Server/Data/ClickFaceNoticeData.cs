/*
 * Protobuf message with a Page number and a RoleID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ClickFaceNoticeData
    {
        [ProtoMember(1)]
        public int Page;
        [ProtoMember(2)]
        public int RoleID;
    }
}
