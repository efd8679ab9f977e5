/*
 * Protobuf message that carries a single Level integer under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class EquipGemTypeData
    {
        [ProtoMember(1)]
        public int Level;
    }
}
