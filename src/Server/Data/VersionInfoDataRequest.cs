/*
 * Protobuf request that carries an app version code and a platform name, both as strings.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class VersionInfoDataRequest
    {
        [ProtoMember(1)]
        public string AppLevelUpVerCode;
        [ProtoMember(2)]
        public string PlatName;
    }
}
