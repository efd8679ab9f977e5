/*
 * Protobuf-net pair of an award Index and its State value.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeagueArenaPlayerAward
    {
        [ProtoMember(1)]
        public int Index;
        [ProtoMember(2)]
        public int State;
    }
}
