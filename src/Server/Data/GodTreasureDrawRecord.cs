/*
 * Protobuf draw record holding a goods ID, its count and a role name.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GodTreasureDrawRecord
    {
        [ProtoMember(1)]
        public int count;
        [ProtoMember(2)]
        public int goodsId;
        [ProtoMember(3)]
        public string roleName;
    }
}
