/*
 * Protobuf record that holds a single int kill count.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class WorldBossData
    {
        [ProtoMember(1)]
        public int KillNum;
    }
}
