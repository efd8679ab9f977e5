using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_HoleInfo
    {
        [ProtoMember(1)]
        public int nIndex;
        [ProtoMember(2)]
        public int nIsUnLocked;
    }
}
