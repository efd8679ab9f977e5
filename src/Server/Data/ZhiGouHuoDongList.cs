/*
 * Protobuf wrapper that holds a list of ZhiGouHuoDongData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ZhiGouHuoDongList
    {
        [ProtoMember(1)]
        public List<ZhiGouHuoDongData> zhiGouList;
    }
}
