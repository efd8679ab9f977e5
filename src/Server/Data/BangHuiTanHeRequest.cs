/*
 * Protobuf request pairing a Propose string with a RoleId.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiTanHeRequest
    {
        [ProtoMember(1)]
        public string Propose;
        [ProtoMember(2)]
        public int RoleId;
    }
}
