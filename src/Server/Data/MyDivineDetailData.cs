/*
 * Protobuf record nesting a MyDivineData next to an integer DivineBagGoodsCount.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MyDivineDetailData
    {
        [ProtoMember(1)]
        public int DivineBagGoodsCount;
        [ProtoMember(2)]
        public MyDivineData myDivineData;
    }
}
