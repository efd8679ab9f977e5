using ProtoBuf;

namespace Server.Data
{
    /// <summary>
    /// The answer to an inheritance (1949): its result (1 done, 0 refused) and both pieces as they stand after it, the
    /// one that passed on its enhancement (left) and the one that took it (right).
    /// </summary>
    [ProtoContract]
    public class EquipInheritResult
    {
        [ProtoMember(1)]
        public int Result;
        [ProtoMember(2)]
        public GoodsData LeftGoods;
        [ProtoMember(3)]
        public GoodsData RightGoods;
    }
}
