using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ExteriorGoodsData
    {
        [ProtoMember(1)]
        public List<GoodsData> ExteriorDatas;
        [ProtoMember(2)]
        public int RoleID;
    }
}
