using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_ItemInfo
    {
    }
}
