/*
 * Protobuf outcome: integer bSucceed, three award amounts, goods pairs and BingHuoResult rows.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BingHuoResultData
    {
        [ProtoMember(1)]
        public int bSucceed;
        /// <summary>
        /// A list of pairs rather than a dictionary, so keys may repeat.
        /// </summary>
        [ProtoMember(2)]
        public List<KeyValuePair<int, int>> dicGoods;
        [ProtoMember(3)]
        public int nBraveAward;
        [ProtoMember(4)]
        public int nExpAward;
        [ProtoMember(5)]
        public int nMoneyAward;
        [ProtoMember(6)]
        public List<BingHuoResult> pBingHuoResultList;
    }
}
