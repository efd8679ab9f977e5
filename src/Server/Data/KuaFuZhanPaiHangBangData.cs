/*
 * Protobuf message with an int-keyed PlayDatas dictionary that starts empty at construction.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KuaFuZhanPaiHangBangData
    {
        [ProtoMember(1)]
        public Dictionary<int, PlayDatas> AllData = new Dictionary<int, PlayDatas>();
    }
}
