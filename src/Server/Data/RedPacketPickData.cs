/*
 * Bundles a packet's data with a list of pick entries; RoleMyData is a separate field of its own,
 * not an index into RoleDataList.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketPickData
    {
        [ProtoMember(1)]
        public RedPacketData PacketData;
        [ProtoMember(2)]
        public List<RedPacketPickBaseData> RoleDataList;
        [ProtoMember(3)]
        public RedPacketPickBaseData RoleMyData;
    }
}
