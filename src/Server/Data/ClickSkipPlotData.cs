/*
 * Protobuf message with RoleID, StoryId and StoryIndex integers.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ClickSkipPlotData
    {
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public int StoryId;
        [ProtoMember(3)]
        public int StoryIndex;
    }
}
