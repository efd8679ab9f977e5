/*
 * Protobuf record carrying a list of QWUnit entries named friends.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QWFriendData
    {
        [ProtoMember(1)]
        public List<QWUnit> friends;
    }
}
