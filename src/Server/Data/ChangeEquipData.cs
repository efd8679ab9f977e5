/*
 * Protobuf message pairing a nested GoodsData with a RoleID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ChangeEquipData
    {
        [ProtoMember(1)]
        public GoodsData EquipGoodsData;
        [ProtoMember(2)]
        public int RoleID;
    }
}
