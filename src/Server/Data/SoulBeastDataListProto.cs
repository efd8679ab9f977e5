/*
 * Wraps a list of soul beast records as one message.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SoulBeastDataListProto
    {
        [ProtoMember(1)]
        public List<SoulBeastData> list;
    }
}
