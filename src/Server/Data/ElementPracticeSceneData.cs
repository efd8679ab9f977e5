/*
 * Protobuf scene snapshot: boss identity, a death flag and a DateTime refresh time, integral
 * progress, the boss Point and ProgressAwards. ProgressAwards maps an int key to a list of
 * GoodsData, and ElementSLStateInfo nests this whole message as SceneData.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementPracticeSceneData
    {
        [ProtoMember(1)]
        public int BossId;
        [ProtoMember(2)]
        public bool BossIsDeath;
        [ProtoMember(3)]
        public string BossName;
        [ProtoMember(4)]
        public DateTime BossRefreshTime;
        [ProtoMember(5)]
        public int CurrentIntegral;
        [ProtoMember(6)]
        public int IntegralStage;
        [ProtoMember(7)]
        public ElementPracticePoint Point;
        [ProtoMember(8)]
        public Dictionary<int, List<GoodsData>> ProgressAwards;
    }
}
