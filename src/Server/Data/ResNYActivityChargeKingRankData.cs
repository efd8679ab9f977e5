/*
 * One rank entry: roleName, bhName as text and an int totalNumber.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResNYActivityChargeKingRankData
    {
        [ProtoMember(1)]
        public string roleName;
        [ProtoMember(2)]
        public string bhName;
        [ProtoMember(3)]
        public int totalNumber;
    }
}
