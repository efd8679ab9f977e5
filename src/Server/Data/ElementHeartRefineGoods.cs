/*
 * Protobuf entry that places one GoodsData item at the integer position CurrPos.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementHeartRefineGoods
    {
        [ProtoMember(1)]
        public int CurrPos;
        [ProtoMember(2)]
        public GoodsData EHGoods;
    }
}
