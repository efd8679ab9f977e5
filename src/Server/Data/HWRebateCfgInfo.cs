/*
 * Protobuf entry with an icon name, an integer rebate, and long start and end times whose unit is
 * not set here.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HWRebateCfgInfo
    {
        [ProtoMember(1)]
        public long EndTime;
        [ProtoMember(2)]
        public string IconName;
        [ProtoMember(3)]
        public int Rebate;
        [ProtoMember(4)]
        public long StartTime;
    }
}
