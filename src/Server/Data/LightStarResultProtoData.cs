/*
 * Protobuf-net result carrying star, starID and starTrackID as three int tags.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LightStarResultProtoData
    {
        [ProtoMember(1)]
        public int star;
        [ProtoMember(2)]
        public int starID;
        [ProtoMember(3)]
        public int starTrackID;
    }
}
