/*
 * Protobuf request whose only field, under tag 1, is an ID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ColorfulGiftEGReq
    {
        [ProtoMember(1)]
        public int ID;
    }
}
