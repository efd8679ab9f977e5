/*
 * Describes a store offer: its current stage, integer open flag and state, the milTime value, the
 * listed goods, a store product ID, money and rebate values, and a display name and description.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SecreStoreInfo
    {
        [ProtoMember(1)]
        public int currStage;
        [ProtoMember(2)]
        public int isOpen;
        [ProtoMember(3)]
        public int milTime;
        [ProtoMember(4)]
        public int state;
        [ProtoMember(5)]
        public List<DailyZhiGouGoodsInfo> goods;
        [ProtoMember(6)]
        public string iosProductID;
        [ProtoMember(7)]
        public int moneyValue;
        [ProtoMember(8)]
        public int rebateValue;
        [ProtoMember(9)]
        public string zhiGouDes;
        [ProtoMember(10)]
        public string zhiGouName;
    }
}
