/*
 * Record line with a long amount, an int money type and the time as text.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketSimpleData
    {
        [ProtoMember(1)]
        public long MoneyCount;
        [ProtoMember(2)]
        public int MoneyType;
        [ProtoMember(3)]
        public string MsgTime;
        [ProtoMember(4)]
        public string RoleName;
        [ProtoMember(5)]
        public int type;
        /// <summary>
        /// These const fields carry no ProtoMember tag, so they exist only in code and never go on
        /// the wire.
        /// </summary>
        public const int Send = 1;
        public const int Pick = 2;
    }
}
