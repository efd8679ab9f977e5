using ProtoBuf;

namespace Server.Data
{
    /// <summary>
    /// The platform group an alliance is bound to, as the client reports it (CMD_SPR_NTF_TSS_PLATFORMGROUP).
    /// </summary>
    [ProtoContract]
    public class BangHuiPlatformPacket
    {
        [ProtoMember(1)]
        public int BHid;
        [ProtoMember(2)]
        public string groupRet;
    }
}
