/*
 * Protobuf-net owner record of OwnerBHid and OwnerBHName, a string BHIconIndex, and an int
 * IsOccupyFlag rather than a bool.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LuoLanChengZhanLongTaOwnerData
    {
        [ProtoMember(1)]
        public string BHIconIndex;
        [ProtoMember(2)]
        public int IsOccupyFlag;
        [ProtoMember(3)]
        public string OwnerBHName;
        [ProtoMember(4)]
        public int OwnerBHid;
    }
}
