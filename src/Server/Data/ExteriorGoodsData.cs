/*
 * Protobuf pair that ties one GoodsData, ExteriorDatas, to a RoleID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ExteriorGoodsData
    {
        [ProtoMember(1)]
        public GoodsData ExteriorDatas;
        [ProtoMember(2)]
        public int RoleID;
    }
}
