/*
 * Protobuf reply whose ZhuiJiaDic map has int keys and double values.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class EquipZhuiJiaNextLvProps
    {
        [ProtoMember(1)]
        public Dictionary<int, double> ZhuiJiaDic;
    }
}
