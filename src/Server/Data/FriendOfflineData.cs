/*
 * Protobuf row for an offline friend: friendId, name, platform name, head icon, level, an
 * isCanRecall flag, and OfflineTimeStr, which carries a time as text rather than as ticks.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FriendOfflineData
    {
        [ProtoMember(1)]
        public string HeadIcon;
        [ProtoMember(2)]
        public int Level;
        [ProtoMember(3)]
        public string OfflineTimeStr;
        [ProtoMember(4)]
        public string RoleName;
        [ProtoMember(5)]
        public string RolePlatformName;
        [ProtoMember(6)]
        public int friendId;
        [ProtoMember(7)]
        public bool isCanRecall;
    }
}
