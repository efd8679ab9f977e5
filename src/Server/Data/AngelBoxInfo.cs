/*
 * Protobuf message with three integers: AngelWeaponType, an ID and goodsid.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AngelBoxInfo
    {
        [ProtoMember(1)]
        public int AngelWeaponType;
        [ProtoMember(2)]
        public int ID;
        [ProtoMember(3)]
        public int goodsid;
    }
}
