/*
 * Requests buying a gift entry by ID in a given number.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SirGiftBuyReq
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public int Number;
    }
}
