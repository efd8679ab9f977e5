using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ColorfulGiftShopLimitRes
    {
        [ProtoMember(1)]
        public string ShopCount;
    }
}
