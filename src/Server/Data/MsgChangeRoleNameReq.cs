/*
 * Protobuf-net rename request with roleID, a long itemID, name, and a crc32Code string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgChangeRoleNameReq
    {
        [ProtoMember(1)]
        public string crc32Code;
        [ProtoMember(2)]
        public long itemID;
        [ProtoMember(3)]
        public string name;
        [ProtoMember(4)]
        public int roleID;
    }
}
