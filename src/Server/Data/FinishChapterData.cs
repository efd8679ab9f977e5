using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FinishChapterData
    {
        [ProtoMember(1)]
        public int ChapterID;
        [ProtoMember(2)]
        public long Timestamp;
    }
}
