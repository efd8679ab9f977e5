/*
 * Protobuf result with one integer field, num, on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class OpenMoHeResult
    {
        [ProtoMember(1)]
        public int num;
    }
}
