using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MaiWangUIInfoData
    {
        [ProtoMember(1)]
        public int JoinNum;
        [ProtoMember(2)]
        public int LastTime;
        [ProtoMember(3)]
        public int SeasonNum;
        [ProtoMember(4)]
        public int Stage;
        [ProtoMember(5)]
        public List<int> SupportRoleIDs;
        [ProtoMember(6)]
        public int TickID;
    }
}
