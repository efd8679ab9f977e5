/*
 * Protobuf notice of a flower gift whose tags jump from 1 to 3, so no field uses tag 2 and any tag
 * 2 data received is skipped.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FlowerSendNoticeInfo
    {
        [ProtoMember(1)]
        public string HeadUrl;
        [ProtoMember(3)]
        public int Occupation;
        [ProtoMember(4)]
        public string Openid;
        [ProtoMember(5)]
        public int flowerId;
        [ProtoMember(6)]
        public int flowerNum;
        [ProtoMember(7)]
        public int hideName;
        [ProtoMember(8)]
        public string roleName;
        [ProtoMember(9)]
        public string toRoleName;
        /// <summary>
        /// This property is not serialized; any nonzero hideName, such as 1 or -1, reads as true.
        /// </summary>
        public bool IsHideName
        {
            get { return hideName != 0; }
        }
        /// <summary>
        /// Returns roleName as stored, without checking hideName or IsHideName.
        /// </summary>
        public string GetShowSendFlowerRolename()
        {
            return roleName;
        }
    }
}
