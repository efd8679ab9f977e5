/*
 * Requests digging a number of times with a chosen money type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class STTOO_DIG
    {
        [ProtoMember(1)]
        public int nDigMoneyType;
        [ProtoMember(2)]
        public int nDigTimes;
    }
}
