/*
 * Protobuf wing record: database ID, an int Using flag, wing ID and forge level.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class WingData
    {
        [ProtoMember(1)]
        public int DbID;
        [ProtoMember(2)]
        public int Using;
        [ProtoMember(3)]
        public int WingID;
        [ProtoMember(4)]
        public int ForgeLevel;
    }
}
