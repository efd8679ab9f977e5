/*
 * Answers a gift purchase with the entry ID, a result code and the times bought so far.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SirGiftBuyRes
    {
        [ProtoMember(1)]
        public int HasBuyTimes;
        [ProtoMember(2)]
        public int ID;
        [ProtoMember(3)]
        public int Result;
    }
}
