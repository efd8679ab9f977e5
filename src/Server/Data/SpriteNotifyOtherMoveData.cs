/*
 * Protobuf message with the same move fields as SpriteMoveData plus a double moveCost, but the
 * tags are numbered differently. The two types cannot read each other's bytes.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SpriteNotifyOtherMoveData
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int mapCode;
        [ProtoMember(3)]
        public int action;
        [ProtoMember(4)]
        public int toX;
        [ProtoMember(5)]
        public int toY;
        [ProtoMember(6)]
        public double moveCost;
        [ProtoMember(7)]
        public int extAction;
        [ProtoMember(8)]
        public int fromX;
        [ProtoMember(9)]
        public int fromY;
        /// <summary>
        /// Holds ints, like SpriteMoveData's pathString, at tag 10 here rather than 6.
        /// </summary>
        [ProtoMember(10)]
        public List<int> pathString;
    }
}
