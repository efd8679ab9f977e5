/*
 * Protobuf record with a ReturnAwardItem pool, a FriendData list and an integer
 * LeftDrawAwardCount.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QWInviteData
    {
        [ProtoMember(1)]
        public List<ReturnAwardItem> AwardPool;
        [ProtoMember(2)]
        public List<FriendData> FriendList;
        [ProtoMember(3)]
        public int LeftDrawAwardCount;
    }
}
