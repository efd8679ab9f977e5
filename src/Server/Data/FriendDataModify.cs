/*
 * Protobuf update that gives a FriendDegree value for roleID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FriendDataModify
    {
        [ProtoMember(1)]
        public int FriendDegree;
        [ProtoMember(2)]
        public int roleID;
    }
}
