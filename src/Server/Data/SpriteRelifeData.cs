/*
 * Protobuf record of a role's return: role ID, x, y and direction, its life and magic values as
 * doubles, and an int force.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SpriteRelifeData
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int x;
        [ProtoMember(3)]
        public int y;
        [ProtoMember(4)]
        public int direction;
        [ProtoMember(5)]
        public double lifeV;
        [ProtoMember(6)]
        public double magicV;
        [ProtoMember(7)]
        public int force;
    }
}
