/*
 * Protobuf state snapshot with CurState, an int LeftMillSec, a long LeftSec and the nested
 * ElementPracticeSceneData.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementSLStateInfo
    {
        [ProtoMember(1)]
        public int CurState;
        [ProtoMember(2)]
        public int LeftMillSec;
        /// <summary>
        /// LeftSec and LeftMillSec are separate fields, and nothing here derives one from the
        /// other.
        /// </summary>
        [ProtoMember(3)]
        public long LeftSec;
        [ProtoMember(4)]
        public ElementPracticeSceneData SceneData;
    }
}
