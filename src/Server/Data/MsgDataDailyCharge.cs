/*
 * Protobuf record with integer ids, Name and Description strings, a Type and two integer
 * conditions.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgDataDailyCharge
    {
        [ProtoMember(1)]
        public int ActID;
        [ProtoMember(2)]
        public string Description;
        [ProtoMember(3)]
        public int ID;
        [ProtoMember(4)]
        public string Name;
        [ProtoMember(5)]
        public int Type;
        [ProtoMember(6)]
        public int condition1;
        [ProtoMember(7)]
        public int condition2;
        /// <summary>
        /// m_awards maps an integer key to a GoodsData list; protobuf-net writes it as repeated
        /// key/value pairs.
        /// </summary>
        [ProtoMember(8)]
        public Dictionary<int, List<GoodsData>> m_awards;
    }
}
