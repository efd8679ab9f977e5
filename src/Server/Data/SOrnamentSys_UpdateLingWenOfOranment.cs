/*
 * Carries a role ID and a long nLingWenMoneyValue amount.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_UpdateLingWenOfOranment
    {
        [ProtoMember(1)]
        public long nLingWenMoneyValue;
        [ProtoMember(2)]
        public int nRoleID;
    }
}
