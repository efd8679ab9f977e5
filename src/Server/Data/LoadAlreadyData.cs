/*
 * Protobuf-net message carrying a role's map, current position, direction, action and movement
 * state: the target toX and toY, moveCost and startMoveTicks as doubles, extAction, and an int
 * pathString with currentPathIndex.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LoadAlreadyData
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int mapCode;
        [ProtoMember(3)]
        public int currentX;
        [ProtoMember(4)]
        public int currentY;
        [ProtoMember(5)]
        public int currentDirection;
        [ProtoMember(6)]
        public int action;
        [ProtoMember(7)]
        public int toX;
        [ProtoMember(8)]
        public int toY;
        [ProtoMember(9)]
        public double moveCost;
        [ProtoMember(10)]
        public int extAction;
        [ProtoMember(11)]
        public double startMoveTicks;
        /// <summary>
        /// An empty pathString is not written and reads back as null, not as an empty list.
        /// </summary>
        [ProtoMember(12)]
        public List<int> pathString;
        [ProtoMember(13)]
        public int currentPathIndex;
    }
}
