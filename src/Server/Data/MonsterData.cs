/*
 * Protobuf-net snapshot of one monster: RoleID, MonsterType, ExtensionID and Level, owner and
 * attacker links, camps, position and direction, life and magic values, buff fields, ZhongDu
 * timing, and an int EnmityList kept in order.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MonsterData
    {
        [ProtoMember(1)]
        public int Attacker_RoleID;
        [ProtoMember(2)]
        public int BeLong;
        [ProtoMember(3)]
        public string BelongRoleName;
        [ProtoMember(4)]
        public long BelongTeamId;
        [ProtoMember(5)]
        public long BirthTime;
        [ProtoMember(6)]
        public long BuffEffects;
        [ProtoMember(7)]
        public int BuffStatus;
        [ProtoMember(8)]
        public int Camp;
        /// <summary>
        /// An empty EnmityList is not written and arrives as null.
        /// </summary>
        [ProtoMember(9)]
        public List<int> EnmityList;
        [ProtoMember(10)]
        public int ExtensionID;
        [ProtoMember(11)]
        public int Level;
        /// <summary>
        /// LifeV, MagicV and MaxLifeV are double but MaxMagicV is int; MagicV / MaxMagicV still
        /// divides in double, so a MaxMagicV of 0 gives infinity or NaN instead of throwing.
        /// </summary>
        [ProtoMember(12)]
        public double LifeV;
        [ProtoMember(13)]
        public double MagicV;
        [ProtoMember(14)]
        public int MasterRoleID;
        [ProtoMember(15)]
        public double MaxLifeV;
        [ProtoMember(16)]
        public int MaxMagicV;
        [ProtoMember(17)]
        public int MonsterType;
        [ProtoMember(18)]
        public int PosX;
        [ProtoMember(19)]
        public int PosY;
        [ProtoMember(20)]
        public int RoleDirection;
        [ProtoMember(21)]
        public int RoleID;
        [ProtoMember(22)]
        public int TempCamp;
        [ProtoMember(23)]
        public int ZhongDuSeconds;
        [ProtoMember(24)]
        public long ZhongDuStart;
    }
}
