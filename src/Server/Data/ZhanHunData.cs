/*
 * Protobuf record of a ZhanHun ID and its star level.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ZhanHunData
    {
        [ProtoMember(1)]
        public int StarLvl;
        [ProtoMember(2)]
        public int ZhanHunID;
    }
}
