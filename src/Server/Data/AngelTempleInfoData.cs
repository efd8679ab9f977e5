/*
 * Protobuf boss state: total and current HP as longs, a dead flag, a long time value and a stage.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AngelTempleInfoData
    {
        [ProtoMember(1)]
        public long m_BossHp;
        [ProtoMember(2)]
        public bool m_BossIsDead;
        [ProtoMember(3)]
        public long m_CurBossHp;
        [ProtoMember(4)]
        public long m_MillSecTime;
        [ProtoMember(5)]
        public int m_Stage;
    }
}
