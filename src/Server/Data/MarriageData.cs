/*
 * Protobuf-net marriage record of spouse and ring ids, byMarrytype, HunYanStartDay, and
 * sMarriageTime held as a string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MarriageData
    {
        [ProtoMember(1)]
        public int HunYanStartDay;
        [ProtoMember(2)]
        public int byMarrytype;
        [ProtoMember(3)]
        public int nRingID;
        [ProtoMember(4)]
        public int nSpouseID;
        [ProtoMember(5)]
        public string sMarriageTime;
    }
}
