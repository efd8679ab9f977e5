/*
 * Protobuf entry for one boss: ExtensionID, a KillMonsterName string, level, map code, NewBlood
 * and NextTime as a string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BossData
    {
        [ProtoMember(1)]
        public int ExtensionID;
        [ProtoMember(2)]
        public string KillMonsterName;
        [ProtoMember(3)]
        public int Level;
        [ProtoMember(4)]
        public int MapCode;
        [ProtoMember(5)]
        public int NewBlood;
        [ProtoMember(6)]
        public string NextTime;
    }
}
