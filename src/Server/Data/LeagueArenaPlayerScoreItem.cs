/*
 * Protobuf-net row pairing a name with its Rank and Score.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeagueArenaPlayerScoreItem
    {
        [ProtoMember(1)]
        public string Name;
        [ProtoMember(2)]
        public int Rank;
        [ProtoMember(3)]
        public int Score;
    }
}
