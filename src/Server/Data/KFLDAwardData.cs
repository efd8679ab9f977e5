/*
 * Protobuf reply with an int-to-int award dictionary and an integer result code.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDAwardData
    {
        [ProtoMember(1)]
        public Dictionary<int, int> awardDict;
        [ProtoMember(2)]
        public int resultCode;
    }
}
