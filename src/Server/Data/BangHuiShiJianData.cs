/*
 * Protobuf event record: a Type code, a bhid, a DateTime, and generic payload slots.
 */
using System;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiShiJianData
    {
        /// <summary>
        /// IntVal1 to IntVal4 and StrVal1, StrVal2 are generic slots; nothing here fixes what each
        /// one holds.
        /// </summary>
        [ProtoMember(1)]
        public int IntVal1;
        [ProtoMember(2)]
        public int IntVal2;
        [ProtoMember(3)]
        public int IntVal3;
        [ProtoMember(4)]
        public int IntVal4;
        [ProtoMember(5)]
        public string StrVal1;
        [ProtoMember(6)]
        public string StrVal2;
        [ProtoMember(7)]
        public DateTime Time;
        [ProtoMember(8)]
        public int Type;
        [ProtoMember(9)]
        public int bhid;
    }
}
