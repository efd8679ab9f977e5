/*
 * Protobuf record with long start and end times, an integer KillBossNum and a list of
 * NewZoneUpLevelItemData items.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewZoneUpLevelData
    {
        [ProtoMember(1)]
        public long ActiveEndTime;
        [ProtoMember(2)]
        public long ActiveStartTime;
        [ProtoMember(3)]
        public List<NewZoneUpLevelItemData> Items;
        [ProtoMember(4)]
        public int KillBossNum;
    }
}
