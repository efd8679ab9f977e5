/*
 * Protobuf record pairing an integer PaiHangType with a list of PaiHangItemData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class PaiHangData
    {
        [ProtoMember(1)]
        public List<PaiHangItemData> PaiHangList;
        [ProtoMember(2)]
        public int PaiHangType;
    }
}
