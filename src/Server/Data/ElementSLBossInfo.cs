/*
 * Protobuf boss notice with BossId, name, a DateTime refresh time and a Point position;
 * BirthOrDead is an int here, while ElementPracticeSceneData uses the bool BossIsDeath.
 */
using System;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementSLBossInfo
    {
        [ProtoMember(1)]
        public int BirthOrDead;
        [ProtoMember(2)]
        public int BossId;
        [ProtoMember(3)]
        public string BossName;
        [ProtoMember(4)]
        public DateTime BossRefreshTime;
        [ProtoMember(5)]
        public ElementPracticePoint Point;
    }
}
