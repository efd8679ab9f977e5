using ProtoBuf;

namespace Mellalia.Contract.Data
{
    [ProtoContract]
    public class SUPDATE_ORNAMENT_POWDER
    {
    }
}
