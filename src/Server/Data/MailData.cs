/*
 * Protobuf-net mail record: MailID as a long and MailType, sender and receiver names, Subject and
 * Content, SendTime and EndTime as strings, read and attachment flags as ints, currency, Exp and
 * ShengWang amounts, and a GoodsList of MailGoodsData.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MailData
    {
        [ProtoMember(1)]
        public int BangDingZuanShi;
        [ProtoMember(2)]
        public string Content;
        /// <summary>
        /// Times are strings, so any parsing or comparison falls to whoever reads them; the
        /// serializer does none.
        /// </summary>
        [ProtoMember(3)]
        public string EndTime;
        [ProtoMember(4)]
        public int Exp;
        [ProtoMember(5)]
        public List<MailGoodsData> GoodsList;
        [ProtoMember(6)]
        public int Hasfetchattachment;
        [ProtoMember(7)]
        public int IsRead;
        [ProtoMember(8)]
        public int MailGoodsID;
        [ProtoMember(9)]
        public long MailID;
        [ProtoMember(10)]
        public int MailType;
        [ProtoMember(11)]
        public string Parameter;
        [ProtoMember(12)]
        public string ReveiverRName;
        [ProtoMember(13)]
        public string SendTime;
        [ProtoMember(14)]
        public string SenderRName;
        [ProtoMember(15)]
        public int ShareType;
        [ProtoMember(16)]
        public int ShengWang;
        [ProtoMember(17)]
        public string Subject;
        [ProtoMember(18)]
        public int Tongqian;
        [ProtoMember(19)]
        public int YuanBao;
    }
}
