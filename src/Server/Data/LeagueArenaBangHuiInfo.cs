/*
 * Protobuf row with BangHuiName, and BHScore and Rank as integers.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeagueArenaBangHuiInfo
    {
        [ProtoMember(1)]
        public int BHScore;
        [ProtoMember(2)]
        public string BangHuiName;
        [ProtoMember(3)]
        public int Rank;
    }
}
