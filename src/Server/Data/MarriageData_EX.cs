using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MarriageData_EX
    {
    }
}
