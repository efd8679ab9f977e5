/*
 * Wraps a single string field that holds the client's machine type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCtosRetClientMachineInfo
    {
        [ProtoMember(1)]
        public string strMachineType;
    }
}
