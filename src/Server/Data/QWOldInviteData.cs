/*
 * Protobuf record nesting a QWInviteData between two integer counts, AwardShareGetCount and
 * ShareCount.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QWOldInviteData
    {
        [ProtoMember(1)]
        public int AwardShareGetCount;
        [ProtoMember(2)]
        public QWInviteData InviteData;
        [ProtoMember(3)]
        public int ShareCount;
    }
}
