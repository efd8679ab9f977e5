using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class Ornament_HoleMiniInfo
    {
        [ProtoMember(1)]
        public long nGoodsDBID;
        [ProtoMember(2)]
        public int nGoodsID;
        [ProtoMember(3)]
        public int nHoleIndex;
        [ProtoMember(4)]
        public int nOpenState;
    }
}
