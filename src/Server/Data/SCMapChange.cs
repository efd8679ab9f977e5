/*
 * Describes moving a role to a new map: the map code, teleport ID, facing and target X/Y, plus a
 * helper that returns its protobuf bytes.
 */
using System.IO;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCMapChange
    {
        [ProtoMember(1)]
        public int NewMapCode;
        [ProtoMember(2)]
        public int RoleID;
        [ProtoMember(3)]
        public int TeleportID;
        [ProtoMember(4)]
        public int ToNewDiection;
        [ProtoMember(5)]
        public int ToNewMapX;
        [ProtoMember(6)]
        public int ToNewMapY;
        /// <summary>
        /// Builds a new array on each call, so a caller may keep or change the result without
        /// affecting later calls.
        /// </summary>
        public byte[] toBytes()
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, this);
            return ms.ToArray();
        }
    }
}
