/*
 * Protobuf command that carries an nFriendType, an nOpType, the nRoleID and a list of
 * nTargetRoleIDs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FriendTranslate
    {
        [ProtoMember(1)]
        public int nFriendType;
        [ProtoMember(2)]
        public int nOpType;
        [ProtoMember(3)]
        public int nRoleID;
        [ProtoMember(4)]
        public List<int> nTargetRoleIDs;
    }
}
