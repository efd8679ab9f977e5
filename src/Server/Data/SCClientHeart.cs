/*
 * Carries a role ID, a token and a tick count, and can encode itself to protobuf bytes.
 */
using System.IO;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCClientHeart
    {
        [ProtoMember(1)]
        public int RandToken;
        [ProtoMember(2)]
        public int RoleID;
        [ProtoMember(3)]
        public long Ticks;
        /// <summary>
        /// Serializes into a new memory stream; ToArray returns every written byte, whatever the
        /// stream position.
        /// </summary>
        public byte[] toBytes()
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, this);
            return ms.ToArray();
        }
    }
}
