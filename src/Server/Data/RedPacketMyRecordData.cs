/*
 * Message of picked and sent totals: int counts, two int-valued dictionaries keyed by int, and a
 * RedPacketSimpleData list whose MoneyCount is long while these dictionaries hold int.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketMyRecordData
    {
        [ProtoMember(1)]
        public int HadPickedCount;
        [ProtoMember(2)]
        public Dictionary<int, int> HadPickedMoneyDic;
        [ProtoMember(3)]
        public int HadSendCount;
        [ProtoMember(4)]
        public Dictionary<int, int> HadSendMoneyDic;
        [ProtoMember(5)]
        public List<RedPacketSimpleData> RecordList;
    }
}
