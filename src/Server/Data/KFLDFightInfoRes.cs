using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDFightInfoRes
    {
        [ProtoMember(1)]
        public string FightInfo;
        [ProtoMember(2)]
        public int Res;
    }
}
