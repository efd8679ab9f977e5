/*
 * Protobuf ranking row: an id, a name, the layer kept as text, a time and a server id.
 */
using ProtoBuf;

namespace Mellalia.Contract.Data
{
    [ProtoContract]
    public class BabelTowerRankItemData
    {
        [ProtoMember(1)]
        public int BHID;
        [ProtoMember(2)]
        public string BHName;
        [ProtoMember(3)]
        public string PassLayer;
        [ProtoMember(4)]
        public long PassTime;
        [ProtoMember(5)]
        public int ServerID;
    }
}
