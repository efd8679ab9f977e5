/*
 * Protobuf-net pair of a RoleID and a PartyType int.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MarryPartyData
    {
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public int PartyType;
    }
}
