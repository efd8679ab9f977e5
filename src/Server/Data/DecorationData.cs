/*
 * Protobuf record of one placed decoration: AutoID, DecoID, map code and coordinates, with
 * StartTicks as a long and MaxLiveTicks as an int.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DecorationData
    {
        [ProtoMember(1)]
        public int AutoID;
        [ProtoMember(2)]
        public int DecoID;
        [ProtoMember(3)]
        public int MapCode;
        /// <summary>
        /// MaxLiveTicks is only 32-bit while StartTicks is 64-bit, so any lifetime sent here has to
        /// fit in an int.
        /// </summary>
        [ProtoMember(4)]
        public int MaxLiveTicks;
        [ProtoMember(5)]
        public int PosX;
        [ProtoMember(6)]
        public int PosY;
        [ProtoMember(7)]
        public long StartTicks;
    }
}
