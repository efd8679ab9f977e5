/*
 * Protobuf status with BangHuiName, RoleName, ServerID, LingDiID, current and minimum counts, and
 * a long takeTick value.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDFightInfo
    {
        [ProtoMember(1)]
        public string BangHuiName;
        [ProtoMember(2)]
        public int CurrentNum;
        [ProtoMember(3)]
        public int LingDiID;
        [ProtoMember(4)]
        public int MinNum;
        [ProtoMember(5)]
        public string RoleName;
        [ProtoMember(6)]
        public int ServerID;
        [ProtoMember(7)]
        public long takeTick;
    }
}
