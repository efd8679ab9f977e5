/*
 * Protobuf page reply: a TotalCount, a list of RequestBuyGood entries and an nStartIndex.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CMD_SPR_REQUESTBUY_GOODLIST_S2C
    {
        [ProtoMember(1)]
        public int TotalCount;
        [ProtoMember(2)]
        public List<RequestBuyGood> goodsDataList;
        [ProtoMember(3)]
        public int nStartIndex;
    }
}
