/*
 * Protobuf message bundling one MyRankData entry and a RankList, both ActivityJieSuanRoleData,
 * with three integer and two string award parameters; RankList has no initializer, so it starts
 * null when constructed.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ActivityJieSuanData
    {
        [ProtoMember(1)]
        public int IMyAwardParam1;
        [ProtoMember(2)]
        public int IMyAwardParam2;
        [ProtoMember(3)]
        public int IMyAwardParam3;
        [ProtoMember(4)]
        public ActivityJieSuanRoleData MyRankData;
        [ProtoMember(5)]
        public List<ActivityJieSuanRoleData> RankList;
        [ProtoMember(6)]
        public string SMyAwardParam1;
        [ProtoMember(7)]
        public string SMyAwardParam2;
    }
}
