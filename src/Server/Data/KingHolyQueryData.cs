/*
 * Protobuf reply wrapping a HolyList of KingHolyItemData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingHolyQueryData
    {
        [ProtoMember(1)]
        public List<KingHolyItemData> HolyList;
    }
}
