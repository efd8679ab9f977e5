/*
 * Protobuf record with BHID, Camp and TempCamp, JunQiGroupIndex, JunQiID, JunQiLevel, BodyCode,
 * Direction, PosX and PosY, QiName and two life values.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class JunQiData
    {
        [ProtoMember(1)]
        public int BHID;
        [ProtoMember(2)]
        public int BodyCode;
        [ProtoMember(3)]
        public int Camp;
        [ProtoMember(4)]
        public int Direction;
        [ProtoMember(5)]
        public int JunQiGroupIndex;
        [ProtoMember(6)]
        public int JunQiID;
        [ProtoMember(7)]
        public int JunQiLevel;
        /// <summary>
        /// Current life is a long while max life is a double, so comparing them needs a conversion.
        /// </summary>
        [ProtoMember(8)]
        public long NewCurrentLifeV;
        [ProtoMember(9)]
        public double NewMaxLifeV;
        [ProtoMember(10)]
        public int PosX;
        [ProtoMember(11)]
        public int PosY;
        [ProtoMember(12)]
        public string QiName;
        [ProtoMember(13)]
        public int TempCamp;
    }
}
