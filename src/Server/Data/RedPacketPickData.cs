using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketPickData
    {
        [ProtoMember(1)]
        public List<RedPacketPickBaseData> RoleDataList;
    }
}
