/*
 * Protobuf config with three string money fields under tags 1 to 3 and three HWRebateCfgInfo
 * entries under tags 4 to 6, each starting null.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HWRebateCfgData
    {
        [ProtoMember(1)]
        public string HWJLingQiFuMoney;
        [ProtoMember(2)]
        public string HWJLongQiFuMoney;
        [ProtoMember(3)]
        public string HWSPinQiFuMoney;
        [ProtoMember(4)]
        public HWRebateCfgInfo JingLingRebate;
        [ProtoMember(5)]
        public HWRebateCfgInfo JuLongRebate;
        [ProtoMember(6)]
        public HWRebateCfgInfo ShiPinRebate;
    }
}
