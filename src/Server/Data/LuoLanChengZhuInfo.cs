/*
 * Protobuf-net record of a BH by BHID and BHName, its RoleData4Selector list, a bool isGetReward
 * and an int isShow; false and zero values are not written.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LuoLanChengZhuInfo
    {
        [ProtoMember(1)]
        public int BHID;
        [ProtoMember(2)]
        public string BHName;
        [ProtoMember(3)]
        public List<RoleData4Selector> RoleInfoList;
        [ProtoMember(4)]
        public bool isGetReward;
        [ProtoMember(5)]
        public int isShow;
    }
}
