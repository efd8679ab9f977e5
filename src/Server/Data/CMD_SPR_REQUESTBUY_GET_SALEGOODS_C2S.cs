using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CMD_SPR_REQUESTBUY_GET_SALEGOODS_C2S
    {
    }
}
