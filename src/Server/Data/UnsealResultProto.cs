/*
 * Protobuf result that gives a fairy dbid and an unseal count.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class UnsealResultProto
    {
        [ProtoMember(1)]
        public int fairyDBID;
        [ProtoMember(2)]
        public int unSealNum;
    }
}
