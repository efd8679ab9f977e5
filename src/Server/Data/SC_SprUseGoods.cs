using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SC_SprUseGoods
    {
    }
}
