/*
 * Protobuf reply that pairs the EhGoods entries, each holding a position and an item, with an
 * ErrCode integer.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementHeartRefine
    {
        [ProtoMember(1)]
        public List<ElementHeartRefineGoods> EhGoods;
        [ProtoMember(2)]
        public int ErrCode;
    }
}
