/*
 * Protobuf wrapper that carries a funList of ForbidFunInfo entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ForbidFunInfoList
    {
        [ProtoMember(1)]
        public List<ForbidFunInfo> funList;
    }
}
