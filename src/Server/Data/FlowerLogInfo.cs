/*
 * Protobuf log entry for one flower gift from roleId to toRoleId, with counts, a long timeTick and
 * an optional hidden name.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FlowerLogInfo
    {
        [ProtoMember(1)]
        public int roleId;
        [ProtoMember(2)]
        public string roleName;
        [ProtoMember(3)]
        public long timeTick;
        [ProtoMember(4)]
        public int toRoleId;
        [ProtoMember(5)]
        public string toRoleName;
        [ProtoMember(6)]
        public int flowerId;
        [ProtoMember(7)]
        public int flowerNum;
        [ProtoMember(8)]
        public bool IsHideName;
        [ProtoMember(9)]
        public string hideName;
        /// <summary>
        /// Returns the serialized IsHideName flag unchanged.
        /// </summary>
        public bool GetSendFlowerIsHideName()
        {
            return IsHideName;
        }
        /// <summary>
        /// Returns hideName when IsHideName is true and roleName otherwise; if IsHideName is true
        /// and hideName is unset, the result is null.
        /// </summary>
        public string GetShowSendFlowerRolename()
        {
            return IsHideName ? hideName : roleName;
        }
    }
}
