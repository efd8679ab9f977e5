/*
 * Protobuf reply that returns the ElementHeartPos integer list under tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementHeartQueryInfoRes
    {
        [ProtoMember(1)]
        public List<int> ElementHeartPos;
    }
}
