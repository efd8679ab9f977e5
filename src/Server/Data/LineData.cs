/*
 * Protobuf-net pair of a game server IP string and its port.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LineData
    {
        [ProtoMember(1)]
        public string GameServerIP;
        [ProtoMember(2)]
        public int GameServerPort;
    }
}
