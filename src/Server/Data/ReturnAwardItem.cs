/*
 * Award entry holding an int ID, an int State and a list of GoodsData.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ReturnAwardItem
    {
        [ProtoMember(1)]
        public List<GoodsData> AwardGoods;
        [ProtoMember(2)]
        public int State;
        [ProtoMember(3)]
        public int ID;
    }
}
