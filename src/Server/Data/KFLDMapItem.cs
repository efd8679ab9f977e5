/*
 * Protobuf entry with a LingDiID, the winning BangHui's ID, name and server ID, and KFLDState sent
 * as an int rather than as the KFLDState enum.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDMapItem
    {
        [ProtoMember(1)]
        public int KFLDState;
        [ProtoMember(2)]
        public int LingDiID;
        [ProtoMember(3)]
        public int WinBangHuiID;
        [ProtoMember(4)]
        public string WinBangHuiName;
        [ProtoMember(5)]
        public int WinServerID;
    }
}
