/*
 * Protobuf reply that gives an ID, its NowRemain count and an integer Res code under tags 1 to 3.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ColorfulGiftEGRes
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public int NowRemain;
        [ProtoMember(3)]
        public int Res;
    }
}
