using ProtoBuf;

namespace Server.Data
{
    /// <summary>
    /// The player's pay session sent to the server: on a token refresh (CMD_SPR_TENCENT_PAY_UPDATE_DATA)
    /// and after a charge the platform has answered (CMD_SPR_TENCENT_PAY_CHARGE_COMPLETE), which the
    /// server checks with the platform itself.
    /// </summary>
    [ProtoContract]
    public class TencentChargeRequest
    {
        [ProtoMember(1)]
        public string accessToken;
        [ProtoMember(2)]
        public string appid;
        [ProtoMember(3)]
        public string areaid;
        [ProtoMember(4)]
        public string itemId;
        [ProtoMember(5)]
        public string openid;
        [ProtoMember(6)]
        public string openkey;
        [ProtoMember(7)]
        public int paymoney;
        [ProtoMember(8)]
        public string pf;
        [ProtoMember(9)]
        public string pfkey;
        [ProtoMember(10)]
        public string ptid;
        [ProtoMember(11)]
        public string roleName;
        [ProtoMember(12)]
        public string roleid;
        [ProtoMember(13)]
        public string sessionId;
        [ProtoMember(14)]
        public string sessionType;
    }
}
