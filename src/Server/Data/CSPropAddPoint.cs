/*
 * Protobuf request of four attribute point counts and a RoleID.
 */
using System.IO;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CSPropAddPoint
    {
        [ProtoMember(1)]
        public int Constitution;
        [ProtoMember(2)]
        public int Dexterity;
        [ProtoMember(3)]
        public int Intelligence;
        [ProtoMember(4)]
        public int RoleID;
        [ProtoMember(5)]
        public int Strength;
        /// <summary>
        /// Serializes this object with protobuf-net into a fresh MemoryStream and returns a copy of
        /// the written bytes.
        /// </summary>
        public byte[] toBytes()
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, this);
            return ms.ToArray();
        }
    }
}
