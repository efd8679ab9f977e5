/*
 * Protobuf request with two integers; IsMustOrange is an int, not a bool.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgRefreshJackpotReq
    {
        [ProtoMember(1)]
        public int IsMustOrange;
        [ProtoMember(2)]
        public int RefreshType;
    }
}
