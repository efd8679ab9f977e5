using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCClientHeart
    {
    }
}
