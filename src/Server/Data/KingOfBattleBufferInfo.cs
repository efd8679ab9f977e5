/*
 * Protobuf message of two integers: BufferAddValue and BufferTime.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingOfBattleBufferInfo
    {
        [ProtoMember(1)]
        public int BufferAddValue;
        [ProtoMember(2)]
        public int BufferTime;
    }
}
