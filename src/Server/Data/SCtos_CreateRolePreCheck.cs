/*
 * Carries an open ID string and a zone number for a check made before role creation.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCtos_CreateRolePreCheck
    {
        [ProtoMember(1)]
        public string strOpenID;
        [ProtoMember(2)]
        public int zoneId;
    }
}
