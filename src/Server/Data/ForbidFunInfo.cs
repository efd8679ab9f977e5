/*
 * Protobuf entry that gives a FunID its StartTime and EndTime as longs, plus an int Res.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ForbidFunInfo
    {
        [ProtoMember(1)]
        public long EndTime;
        [ProtoMember(2)]
        public int FunID;
        [ProtoMember(3)]
        public long StartTime;
        [ProtoMember(4)]
        public int Res;
    }
}
