/*
 * Returns the sale entries a search found, plus a TotalCount that is sent separately from the list
 * itself.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SaleGoodsSearchResultData
    {
        [ProtoMember(1)]
        public int TotalCount;
        [ProtoMember(2)]
        public List<SaleGoodsData> saleGoodsDataList;
    }
}
