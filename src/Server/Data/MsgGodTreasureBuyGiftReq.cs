/*
 * Protobuf request whose only field is the integer m_count on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgGodTreasureBuyGiftReq
    {
        [ProtoMember(1)]
        public int m_count;
    }
}
