/*
 * Protobuf request with a long DbId, GoodsId, RoleId and UseNum.
 */
using System.IO;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CS_SprUseGoods
    {
        [ProtoMember(1)]
        public long DbId;
        [ProtoMember(2)]
        public int GoodsId;
        [ProtoMember(3)]
        public int RoleId;
        [ProtoMember(4)]
        public int UseNum;
        /// <summary>
        /// Serializes with protobuf-net into a new MemoryStream; ToArray copies only the written
        /// bytes, not spare buffer capacity.
        /// </summary>
        public byte[] toBytes()
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, this);
            return ms.ToArray();
        }
    }
}
