/*
 * Protobuf record with goods id and count, ownership fields, the Drop* values, toX and toY
 * targets, timing and quality data.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewGoodsPackData
    {
        [ProtoMember(1)]
        public int BelongTo;
        [ProtoMember(2)]
        public int DropFromX;
        [ProtoMember(3)]
        public int DropFromY;
        [ProtoMember(4)]
        public int DropRandValue;
        /// <summary>
        /// DropTime and productTicks are 64-bit longs; the other scalar fields are 32-bit ints.
        /// </summary>
        [ProtoMember(5)]
        public long DropTime;
        /// <summary>
        /// EverOneCanGet is an int, not a bool.
        /// </summary>
        [ProtoMember(6)]
        public int EverOneCanGet;
        /// <summary>
        /// ExcellenceDic maps long keys to double values and goes on the wire as repeated key/value
        /// pairs.
        /// </summary>
        [ProtoMember(7)]
        public Dictionary<long, double> ExcellenceDic;
        [ProtoMember(8)]
        public int GoodsQualityType;
        [ProtoMember(9)]
        public int autoID;
        [ProtoMember(10)]
        public int forge_Level;
        [ProtoMember(11)]
        public int goodsID;
        [ProtoMember(12)]
        public int goodsNum;
        [ProtoMember(13)]
        public int ownerRoleID;
        [ProtoMember(14)]
        public long productTicks;
        [ProtoMember(15)]
        public int toX;
        [ProtoMember(16)]
        public int toY;
    }
}
