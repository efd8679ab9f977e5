/*
 * Protobuf message pairing an integer SDK game ID with a string key.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GVoiceSceneData
    {
        [ProtoMember(1)]
        public int SDKGameID;
        [ProtoMember(2)]
        public string SDKKey;
    }
}
