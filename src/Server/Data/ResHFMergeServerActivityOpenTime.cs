/*
 * Reply carrying a start time as text, not as a DateTime.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResHFMergeServerActivityOpenTime
    {
        [ProtoMember(1)]
        public string starttime;
    }
}
