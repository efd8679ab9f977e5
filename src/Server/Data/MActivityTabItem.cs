/*
 * Protobuf-net description of one activity tab: ActID, the display strings Background, Image, Name
 * and Question, Group and Index, a FromDate to ToDate span, a Switch flag, and the ints RedPoint,
 * Type and UIID.
 */
using System;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MActivityTabItem
    {
        [ProtoMember(1)]
        public int ActID;
        [ProtoMember(2)]
        public string Background;
        [ProtoMember(3)]
        public string Exclamation;
        [ProtoMember(4)]
        public DateTime FromDate;
        [ProtoMember(5)]
        public int Group;
        [ProtoMember(6)]
        public string Image;
        [ProtoMember(7)]
        public int Index;
        [ProtoMember(8)]
        public string Name;
        [ProtoMember(9)]
        public string Param;
        [ProtoMember(10)]
        public string Question;
        [ProtoMember(11)]
        public int RedPoint;
        [ProtoMember(12)]
        public string StringParam;
        /// <summary>
        /// A false Switch is not written, so readers see false whether it was sent or left out.
        /// </summary>
        [ProtoMember(13)]
        public bool Switch;
        [ProtoMember(14)]
        public DateTime ToDate;
        [ProtoMember(15)]
        public int Type;
        [ProtoMember(16)]
        public int UIID;
    }
}
