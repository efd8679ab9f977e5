/*
 * Protobuf suit record made of a suitid plus four int-keyed maps of SuitPropData under tags 1 to
 * 4. nosave_props still carries ProtoMember 3, so it is written and read like the other maps.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class EpigraphSuitData
    {
        [ProtoMember(1)]
        public Dictionary<int, SuitPropData> base_props;
        [ProtoMember(2)]
        public Dictionary<int, SuitPropData> ext_props;
        [ProtoMember(3)]
        public Dictionary<int, Server.Data.SuitPropData> nosave_props;
        [ProtoMember(4)]
        public Dictionary<int, SuitPropData> special_props;
        [ProtoMember(5)]
        public int suitid;
    }
}
