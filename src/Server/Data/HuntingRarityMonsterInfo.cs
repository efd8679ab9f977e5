/*
 * Protobuf entry pairing a map ID with a long nTimeSpaceToResurgence value.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HuntingRarityMonsterInfo
    {
        [ProtoMember(1)]
        public int nMapID;
        [ProtoMember(2)]
        public long nTimeSpaceToResurgence;
    }
}
