/*
 * Protobuf list query: profession, start index, and type and goods-id strings.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CMD_SPR_REQUESTBUY_GOODLIST_C2S
    {
        [ProtoMember(1)]
        public int nGoodProfession;
        [ProtoMember(2)]
        public int nStartIndex;
        [ProtoMember(3)]
        public string strGoodTypes;
        [ProtoMember(4)]
        public string strGoodsIDs;
        /// <summary>
        /// A const, not a ProtoMember, so it is never serialized.
        /// </summary>
        public const int Type_NoMust = -1;
    }
}
