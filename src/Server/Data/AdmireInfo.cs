/*
 * Protobuf message combining a RoleData4Selector, BHName, current and maximum admire counts, and a
 * listAwardInfo of AdmireAdwardInfo entries; the list starts null when constructed.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AdmireInfo
    {
        [ProtoMember(1)]
        public string BHName;
        [ProtoMember(2)]
        public int CurAdmireCount;
        [ProtoMember(3)]
        public int MaxAdmireCount;
        [ProtoMember(4)]
        public RoleData4Selector RoleData;
        [ProtoMember(5)]
        public List<AdmireAdwardInfo> listAwardInfo;
    }
}
