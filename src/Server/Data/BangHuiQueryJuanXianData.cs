/*
 * Protobuf reply with BangHui level, today's and total money counters, and a GetJuanXianAwardList
 * of ints.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiQueryJuanXianData
    {
        [ProtoMember(1)]
        public int BangHuiLvl;
        [ProtoMember(2)]
        public int BangHuiTodayTotalJuanXian;
        [ProtoMember(3)]
        public int BangHuiTotalMoney;
        [ProtoMember(4)]
        public List<int> GetJuanXianAwardList;
        /// <summary>
        /// An int-to-int map that protobuf-net sends as repeated key/value pairs.
        /// </summary>
        [ProtoMember(5)]
        public Dictionary<int, int> JuanXianDict;
    }
}
