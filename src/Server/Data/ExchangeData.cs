/*
 * Protobuf exchange state between RequestRoleID and AgreeRoleID, held as four int-keyed maps:
 * GoodsDict of goods lists, LockDict, MoneyDict and YuanBaoDict. None of the maps is initialized,
 * so each is null until it is set or received.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ExchangeData
    {
        [ProtoMember(1)]
        public int AgreeRoleID;
        [ProtoMember(2)]
        public Dictionary<int, List<GoodsData>> GoodsDict;
        [ProtoMember(3)]
        public Dictionary<int, int> LockDict;
        [ProtoMember(4)]
        public Dictionary<int, int> MoneyDict;
        [ProtoMember(5)]
        public int RequestRoleID;
        [ProtoMember(6)]
        public Dictionary<int, int> YuanBaoDict;
    }
}
