/*
 * Carries one sprite action: role, map, action code, facing direction and yAngle, client ticks,
 * and three coordinate pairs for the move-to, target and to positions.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SpriteActionData
    {
        [ProtoMember(1)]
        public int action;
        /// <summary>
        /// A long, so client tick counts beyond the int range still fit.
        /// </summary>
        [ProtoMember(2)]
        public long clientTicks;
        [ProtoMember(3)]
        public int direction;
        [ProtoMember(4)]
        public int mapCode;
        [ProtoMember(5)]
        public int moveToX;
        [ProtoMember(6)]
        public int moveToY;
        [ProtoMember(7)]
        public int roleID;
        [ProtoMember(8)]
        public int targetX;
        [ProtoMember(9)]
        public int targetY;
        [ProtoMember(10)]
        public int toX;
        [ProtoMember(11)]
        public int toY;
        [ProtoMember(12)]
        public int yAngle;
    }
}
