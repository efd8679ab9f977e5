/*
 * Protobuf message of an activity state number with end and fight-start times in seconds.
 */
using ProtoBuf;

namespace Mellalia.Contract.Data
{
    [ProtoContract]
    public class MyBabelTowerFuBenData
    {
        [ProtoMember(1)]
        public int ActivityState;
        [ProtoMember(2)]
        public long EndSecs;
        [ProtoMember(3)]
        public long StartFightSecs;
    }
}
