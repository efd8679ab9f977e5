/*
 * Protobuf record with long start and end times, a PaiHangItemData list and integer GetState,
 * YuanBao, inputMoneyInPeriod, rank and zhanli values.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewZoneActiveData
    {
        [ProtoMember(1)]
        public long ActiveEndTime;
        [ProtoMember(2)]
        public long ActiveStartTime;
        [ProtoMember(3)]
        public int GetState;
        /// <summary>
        /// Repeated fields keep their element order on the wire, so Ranklist arrives in the order
        /// it was filled.
        /// </summary>
        [ProtoMember(4)]
        public List<PaiHangItemData> Ranklist;
        [ProtoMember(5)]
        public int YuanBao;
        [ProtoMember(6)]
        public int inputMoneyInPeriod;
        [ProtoMember(7)]
        public int rank;
        [ProtoMember(8)]
        public int zhanli;
    }
}
