/*
 * Protobuf item row: an ID, cost and three goods strings, and two integer fields.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ClientConfigExchangeItem
    {
        [ProtoMember(1)]
        public string CostGoods;
        [ProtoMember(2)]
        public int DaliyRefresh;
        /// <summary>
        /// Goods, Goods2 and Goods3 are separate strings; nothing here parses them.
        /// </summary>
        [ProtoMember(3)]
        public string Goods;
        [ProtoMember(4)]
        public string Goods2;
        [ProtoMember(5)]
        public string Goods3;
        [ProtoMember(6)]
        public int ID;
        [ProtoMember(7)]
        public int Quantityl;
    }
}
