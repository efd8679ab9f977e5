/*
 * Protobuf message that carries a list of int equip indexes and a type.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SurfaceChestDataOpenProto
    {
        [ProtoMember(1)]
        public List<int> equipIndexs;
        [ProtoMember(2)]
        public int type;
    }
}
