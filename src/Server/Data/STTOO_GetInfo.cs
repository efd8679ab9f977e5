/*
 * Asks for the dig information of the role with this ID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class STTOO_GetInfo
    {
        [ProtoMember(1)]
        public int nRoleID;
    }
}
