/*
 * Protobuf entry with an ID, state, remaining time and buyTimes. It also has the int fields huobi,
 * wupinID, goumaicishu, tiaojiancanshu and yeqian, and the string fields jiage, miaoshu and
 * zhekou.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ZhiGouHuoDongData
    {
        [ProtoMember(1)]
        public int buyTimes;
        [ProtoMember(2)]
        public int huobi;
        [ProtoMember(3)]
        public int id;
        [ProtoMember(4)]
        public string jiage;
        [ProtoMember(5)]
        public string miaoshu;
        [ProtoMember(6)]
        public int remainTime;
        [ProtoMember(7)]
        public int state;
        [ProtoMember(8)]
        public int wupinID;
        [ProtoMember(9)]
        public int goumaicishu;
        [ProtoMember(10)]
        public int tiaojiancanshu;
        [ProtoMember(11)]
        public int yeqian;
        [ProtoMember(12)]
        public string zhekou;
    }
}
