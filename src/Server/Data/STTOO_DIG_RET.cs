/*
 * Answers a dig with a doubled flag and the integer database IDs of the awarded items.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class STTOO_DIG_RET
    {
        [ProtoMember(1)]
        public bool bIsDouble;
        [ProtoMember(2)]
        public List<int> ltDigAwardItemDBID;
    }
}
