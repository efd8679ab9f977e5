/*
 * Protobuf entry holding only an integer Level under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingHolyItemData
    {
        [ProtoMember(1)]
        public int Level;
    }
}
