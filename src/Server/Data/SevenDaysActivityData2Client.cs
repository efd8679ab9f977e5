/*
 * Sends one tab's list of seven-day activity goals together with its TabID.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SevenDaysActivityData2Client
    {
        [ProtoMember(1)]
        public List<SevenDaysActivityData> ActivityGoalList;
        [ProtoMember(2)]
        public int TabID;
    }
}
