/*
 * Protobuf scene status: KFLDSceneState as an int, a long RemainSec, current and minimum counts,
 * and BangHuiName, RoleName, ServerID and WinBangHuiID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDSceneSimpleInfo
    {
        [ProtoMember(1)]
        public string BangHuiName;
        [ProtoMember(2)]
        public int CurrentNum;
        [ProtoMember(3)]
        public int KFLDSceneState;
        [ProtoMember(4)]
        public int MinNum;
        [ProtoMember(5)]
        public long RemainSec;
        [ProtoMember(6)]
        public string RoleName;
        [ProtoMember(7)]
        public int ServerID;
        [ProtoMember(8)]
        public int WinBangHuiID;
    }
}
