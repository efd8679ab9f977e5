/*
 * Protobuf-net record of one mount with its ids, level and experience, skin lists and use flags;
 * Clone copies it by serializing and then deserializing.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MountsDataV2
    {
        [ProtoMember(1)]
        public int DbID;
        [ProtoMember(2)]
        public int EquipDeco;
        [ProtoMember(3)]
        public int FailedNum;
        [ProtoMember(4)]
        public bool IsRiding;
        [ProtoMember(5)]
        public bool IsUse;
        [ProtoMember(6)]
        public int Level;
        [ProtoMember(7)]
        public int MountID;
        [ProtoMember(8)]
        public List<string> SkinGainTimes;
        [ProtoMember(9)]
        public List<int> SkinIDs;
        [ProtoMember(10)]
        public int StarExp;
        [ProtoMember(11)]
        public int UsingSkinID;
        [ProtoMember(12)]
        public int LevelExp;
        /// <summary>
        /// The copy goes through protobuf-net, so only the 12 tagged fields carry over, the lists
        /// become new instances, and empty lists come back null.
        /// </summary>
        public MountsDataV2 Clone()
        {
            return Serializer.DeepClone(this);
        }
    }
}
