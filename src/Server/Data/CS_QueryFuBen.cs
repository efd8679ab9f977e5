/*
 * Protobuf query with FuBenId, MapId and RoleId integers.
 */
using System.IO;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CS_QueryFuBen
    {
        [ProtoMember(1)]
        public int FuBenId;
        [ProtoMember(2)]
        public int MapId;
        [ProtoMember(3)]
        public int RoleId;
        /// <summary>
        /// Returns this object's protobuf-net encoding; zero fields are omitted, so all-zero input
        /// gives an empty array.
        /// </summary>
        public byte[] toBytes()
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, this);
            return ms.ToArray();
        }
    }
}
