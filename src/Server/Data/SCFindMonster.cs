/*
 * Carries a role ID, a count and an X/Y position, with a helper that encodes it to protobuf bytes.
 */
using System.IO;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCFindMonster
    {
        [ProtoMember(1)]
        public int Num;
        [ProtoMember(2)]
        public int RoleID;
        [ProtoMember(3)]
        public int X;
        [ProtoMember(4)]
        public int Y;
        /// <summary>
        /// Returns the whole protobuf encoding; fields holding zero are not written into it.
        /// </summary>
        public byte[] toBytes()
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, this);
            return ms.ToArray();
        }
    }
}
