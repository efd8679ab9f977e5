using System;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QWUnit
    {
        [ProtoMember(1)]
        public int ChangeLifeCount;
        [ProtoMember(2)]
        public string IosAndroid;
        [ProtoMember(3)]
        public DateTime LogoutDateTime;
        [ProtoMember(4)]
        public string QWType;
        [ProtoMember(5)]
        public int combatForce;
        [ProtoMember(6)]
        public long lastSendTime;
        [ProtoMember(7)]
        public int level;
        [ProtoMember(8)]
        public int occupation;
        [ProtoMember(9)]
        public int rid;
        [ProtoMember(10)]
        public string roleName;
        [ProtoMember(11)]
        public string uid;
        [ProtoMember(12)]
        public long zoneID;
    }
}
