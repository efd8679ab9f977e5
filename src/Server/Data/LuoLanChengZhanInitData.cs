/*
 * Protobuf-net record of one BH by BHID and ServerID, with BHName, a string BHIconIndex and an int
 * of accumulated seconds.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LuoLanChengZhanInitData
    {
        [ProtoMember(1)]
        public int BHID;
        [ProtoMember(2)]
        public string BHIconIndex;
        [ProtoMember(3)]
        public string BHName;
        [ProtoMember(4)]
        public int BHOccumulateSecs;
        [ProtoMember(5)]
        public int ServerID;
    }
}
