/*
 * Protobuf-net message carrying the blue and red side BH names.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeagueArenaSceneInfo
    {
        [ProtoMember(1)]
        public string BlueSideBHName;
        [ProtoMember(2)]
        public string RedSideBHName;
    }
}
