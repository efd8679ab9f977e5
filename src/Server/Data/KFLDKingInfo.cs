/*
 * Protobuf message with BangHuiID, BangHuiName, RoleName and ServerID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDKingInfo
    {
        [ProtoMember(1)]
        public int BangHuiID;
        [ProtoMember(2)]
        public string BangHuiName;
        [ProtoMember(3)]
        public string RoleName;
        [ProtoMember(4)]
        public int ServerID;
    }
}
