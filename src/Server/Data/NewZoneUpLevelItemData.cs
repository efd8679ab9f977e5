/*
 * Protobuf item with two integers, GetAward and LeftNum.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewZoneUpLevelItemData
    {
        [ProtoMember(1)]
        public int GetAward;
        [ProtoMember(2)]
        public int LeftNum;
    }
}
