/*
 * Protobuf-net wrapper around one MarriageData; when absent it arrives as null.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MarriageData_EX
    {
        [ProtoMember(1)]
        public MarriageData myMarriageData;
    }
}
