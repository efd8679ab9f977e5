/*
 * Protobuf record of a decoration spread over several points, with DecoPointList and DecoRoleList
 * alongside AutoID, DecoID, MapCode and maxTime.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DecorationExData
    {
        [ProtoMember(1)]
        public int AutoID;
        [ProtoMember(2)]
        public int DecoID;
        /// <summary>
        /// The points are sent as strings, so whatever writes and reads them has to agree on their
        /// text form; nothing here parses them.
        /// </summary>
        [ProtoMember(3)]
        public List<string> DecoPointList;
        [ProtoMember(4)]
        public List<int> DecoRoleList;
        [ProtoMember(5)]
        public int MapCode;
        [ProtoMember(6)]
        public int maxTime;
    }
}
