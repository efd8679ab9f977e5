/*
 * Protobuf message pairing AdwardExp and AwardJinBi amounts with a required money count and money
 * type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AdmireAdwardInfo
    {
        [ProtoMember(1)]
        public int AdwardExp;
        [ProtoMember(2)]
        public int AwardJinBi;
        [ProtoMember(3)]
        public int NeedMoneyNum;
        [ProtoMember(4)]
        public int NeedMoneyType;
    }
}
