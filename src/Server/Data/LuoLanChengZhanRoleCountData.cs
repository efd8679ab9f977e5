/*
 * Protobuf-net per-BHID pair of OccumulateSecs and TotalSecs, both long.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LuoLanChengZhanRoleCountData
    {
        [ProtoMember(1)]
        public int BHID;
        [ProtoMember(2)]
        public long OccumulateSecs;
        [ProtoMember(3)]
        public long TotalSecs;
    }
}
