/*
 * Protobuf record with two integers: InjuredRolID and magicCode.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NvShenAttackData
    {
        [ProtoMember(1)]
        public int InjuredRolID;
        [ProtoMember(2)]
        public int magicCode;
    }
}
