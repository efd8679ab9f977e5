/*
 * Protobuf wrapper mapping int keys to AchievementInfo entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ChengJiuData
    {
        [ProtoMember(1)]
        public Dictionary<int, AchievementInfo> AchievementDic;
    }
}
