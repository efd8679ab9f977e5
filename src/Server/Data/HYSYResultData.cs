/*
 * Protobuf result with a HYSYResultInfo list and an integer total score for each side, blue under
 * tags 1 and 2, red under 3 and 4.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HYSYResultData
    {
        [ProtoMember(1)]
        public List<HYSYResultInfo> nBlueResultList;
        [ProtoMember(2)]
        public int nBlueTotalScore;
        [ProtoMember(3)]
        public List<HYSYResultInfo> nRedResultList;
        [ProtoMember(4)]
        public int nRedTotalScore;
    }
}
