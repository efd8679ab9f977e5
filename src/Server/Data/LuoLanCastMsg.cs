/*
 * Protobuf-net message pairing MsgInfo text with an int MsgTypes.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LuoLanCastMsg
    {
        [ProtoMember(1)]
        public string MsgInfo;
        [ProtoMember(2)]
        public int MsgTypes;
    }
}
