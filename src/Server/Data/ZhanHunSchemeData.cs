using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ZhanHunSchemeData
    {
        [ProtoMember(1)]
        public Dictionary<int, int> Items;
        [ProtoMember(2)]
        public List<int> PartialNums;
        [ProtoMember(3)]
        public int SchemeID;
        [ProtoMember(4)]
        public int[] SkillIDs;
    }
}
