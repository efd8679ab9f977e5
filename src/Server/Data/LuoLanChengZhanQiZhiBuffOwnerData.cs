/*
 * Protobuf-net record of an OwnerBHID, an AliveJunQiNPCID and a BuffIDList whose order is kept; an
 * empty list arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LuoLanChengZhanQiZhiBuffOwnerData
    {
        [ProtoMember(1)]
        public int AliveJunQiNPCID;
        [ProtoMember(2)]
        public List<int> BuffIDList;
        [ProtoMember(3)]
        public int OwnerBHID;
    }
}
