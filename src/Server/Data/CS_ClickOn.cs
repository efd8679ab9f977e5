/*
 * Protobuf click request with ext id, map code, npc id and role id.
 */
using System.IO;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CS_ClickOn
    {
        [ProtoMember(1)]
        public int ExtId;
        [ProtoMember(2)]
        public int MapCode;
        [ProtoMember(3)]
        public int NpcId;
        [ProtoMember(4)]
        public int RoleId;
        /// <summary>
        /// Encodes this object with protobuf-net in memory and returns the bytes.
        /// </summary>
        public byte[] toBytes()
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, this);
            return ms.ToArray();
        }
    }
}
