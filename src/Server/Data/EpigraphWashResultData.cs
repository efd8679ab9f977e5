/*
 * Protobuf reply that wraps one SuitPropData result as PropData.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class EpigraphWashResultData
    {
        [ProtoMember(1)]
        public SuitPropData PropData;
    }
}
