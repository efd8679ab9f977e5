/*
 * Protobuf record combining an integer index, a string param1 and a GoodsData list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NotifyMsgWithGoodsData
    {
        [ProtoMember(1)]
        public List<GoodsData> goodsDataList;
        [ProtoMember(2)]
        public int index;
        [ProtoMember(3)]
        public string param1;
    }
}
