using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SurfaceChestListProto
    {
        [ProtoMember(1)]
        public List<SurfaceChestPositionProto> positons;
        [ProtoMember(2)]
        public int type;
    }
}
