/*
 * Protobuf wrapper holding a QWInviteData and a QWOldInviteData; either may be null.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QWActivityUnit
    {
        [ProtoMember(1)]
        public QWInviteData NewInviteData;
        [ProtoMember(2)]
        public QWOldInviteData OldInviteData;
    }
}
