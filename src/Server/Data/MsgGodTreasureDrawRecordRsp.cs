/*
 * Protobuf reply carrying a single list of GodTreasureDrawRecord entries on tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgGodTreasureDrawRecordRsp
    {
        [ProtoMember(1)]
        public List<GodTreasureDrawRecord> m_list;
    }
}
