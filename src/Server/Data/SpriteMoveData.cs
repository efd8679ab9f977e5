/*
 * Protobuf message for one sprite's move: the role and map, the action and extAction, the start
 * and end points, the path as ints, and a long start tick. Tags 1 to 10 set the wire layout.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SpriteMoveData
    {
        [ProtoMember(1)]
        public int action;
        [ProtoMember(2)]
        public int extAction;
        [ProtoMember(3)]
        public int fromX;
        [ProtoMember(4)]
        public int fromY;
        [ProtoMember(5)]
        public int mapCode;
        /// <summary>
        /// A list of ints, not a string. How points are packed into it is up to whoever fills it.
        /// </summary>
        [ProtoMember(6)]
        public List<int> pathString;
        [ProtoMember(7)]
        public int roleID;
        [ProtoMember(8)]
        public long startMoveTicks;
        [ProtoMember(9)]
        public int toX;
        [ProtoMember(10)]
        public int toY;
    }
}
