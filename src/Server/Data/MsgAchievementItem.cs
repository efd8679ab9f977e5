/*
 * Protobuf-net definition of one achievement with ID, ActID, FunctionID, PreID, Type, Condition1,
 * Name and Description, and Awards mapping an int key to a GoodsData list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgAchievementItem
    {
        [ProtoMember(1)]
        public int ActID;
        [ProtoMember(2)]
        public Dictionary<int, List<GoodsData>> Awards;
        [ProtoMember(3)]
        public int Condition1;
        [ProtoMember(4)]
        public string Description;
        [ProtoMember(5)]
        public int FunctionID;
        [ProtoMember(6)]
        public int ID;
        [ProtoMember(7)]
        public string Name;
        [ProtoMember(8)]
        public int PreID;
        [ProtoMember(9)]
        public int Type;
    }
}
