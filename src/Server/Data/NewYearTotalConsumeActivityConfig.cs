/*
 * Protobuf config holding AwardDict, a map from integer keys to
 * NewYearTotalConsumeActivityConfigItem entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewYearTotalConsumeActivityConfig
    {
        [ProtoMember(1)]
        public Dictionary<int, NewYearTotalConsumeActivityConfigItem> AwardDict;
    }
}
