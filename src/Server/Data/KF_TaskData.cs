using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KF_TaskData
    {
        [ProtoMember(1)]
        public int DBID;
    }
}
