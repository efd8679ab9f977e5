using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CS_SprUseGoods
    {
    }
}
